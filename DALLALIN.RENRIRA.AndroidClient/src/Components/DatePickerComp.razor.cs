/*
 * Date input that parses what the browser sends and passes each valid date to the parent through
 * ValueChanged. The read-only and disabled flags become attribute strings for the markup.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class DatePickerComp : BaseComponent
{
	/// <summary>
	/// The random GUID suffix gives each instance its own element id, so two pickers on one page
	/// never share one.
	/// </summary>
	private string Id = $"datepicker-{Guid.NewGuid().ToString("D")}";

	[Parameter] public DateTime Value { get; set; }

	[Parameter] public string Style { get; set; }

	[Parameter] public bool ReadOnly { get; set; }

	[Parameter] public EventCallback<DateTime> ValueChanged { get; set; }

	private string ReadOnlyStr => ReadOnly ? "readonly" : "";

	[Parameter] public bool IsDisabled { get; set; }

    private string Disabled => IsDisabled ? "disabled" : "";

	/// <summary>
	/// 选中日期后通知调用方（清空的日期不通知）
	/// </summary>
	private async Task OnChange(ChangeEventArgs e)
	{
		// When TryParse fails, Value keeps its previous date rather than being reset. Parsing
		// follows the current culture's date formats.
		if (DateTime.TryParse(e.Value?.ToString(), out var date))
		{
			Value = date;
			await ValueChanged.InvokeAsync(date);
		}
	}
}
