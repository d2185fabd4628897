/*
 * Shows a date-time string in an element styled by Class and Style, and releases its timer when
 * the component is disposed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class ShowDateTimeComp : ComponentBase, IDisposable
{
	private System.Threading.Timer timer;
	private string currentDateTime;

	/// <summary>
	/// 自定义样式
	/// </summary>
	[Parameter] public string Class { get; set; }

	/// <summary>
	/// 自定义样式
	/// </summary>
	[Parameter] public string Style { get; set; }

	public void Dispose()
	{
		// The null-conditional call covers a timer that was never created.
		timer?.Dispose();
	}
}
