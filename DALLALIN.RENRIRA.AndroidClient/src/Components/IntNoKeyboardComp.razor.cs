/*
 * Integer keypad that edits its string value through FloatNoKeyboardComp.Press with decimals off
 * and Length passed as the digit limit. Each edit that is accepted is raised through ValueChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class IntNoKeyboardComp : BaseComponent
{
    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public int Length { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }

	/// <summary>
	/// 按键：只有数字，Length大于0时限制位数
	/// </summary>
	private Task OnKey(string key)
	{
		var value = FloatNoKeyboardComp.Press(Value, key, false, Length);
		// A non-empty result that int.TryParse rejects, such as a number above 2147483647, is
		// ignored. An empty string still passes, so the field can be cleared.
		if (CheckRangeText && value.Length > 0 && !int.TryParse(value, out _))
		{
			return Task.CompletedTask;
		}
		Value = value;
		return ValueChanged.InvokeAsync(value);
	}
}
