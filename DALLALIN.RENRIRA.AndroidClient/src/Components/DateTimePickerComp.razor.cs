/*
 * Date-time input that takes a value with its two-way ValueChanged callback and a style. Its
 * read-only and disabled flags become attribute strings.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class DateTimePickerComp : BaseComponent
{
	/// <summary>
	/// Each instance gets its own element id from a new GUID, in the same way as the date picker.
	/// </summary>
	private string Id = $"datepicker-{Guid.NewGuid().ToString("D")}";

	[Parameter] public DateTime Value { get; set; }

	[Parameter] public string Style { get; set; }

	[Parameter] public bool ReadOnly { get; set; }

	private string ReadOnlyStr => ReadOnly ? "readonly" : "";

	[Parameter] public bool IsDisabled { get; set; }

	private string Disabled => IsDisabled ? "disabled" : "";

	[Parameter] public EventCallback<DateTime> ValueChanged { get; set; }
}
