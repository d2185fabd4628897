/*
 * On-screen decimal keypad that edits its string value one key at a time through
 * FloatNoKeyboardComp.Press. Each accepted edit goes to ValueChanged, and the confirm key hands
 * the current value to OnFinished instead.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class FloatNoKeyboardFinishedComp : BaseComponent
{
    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	[Parameter] public EventCallback<string> OnFinished { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }

	/// <summary>
	/// 按键：确定时交回当前值
	/// </summary>
	private Task OnKey(string key)
	{
		// The confirm key never changes the value; it only reports it.
		if (key == "确定")
		{
			return OnFinished.InvokeAsync(Value);
		}
		var value = FloatNoKeyboardComp.Press(Value, key, true);
		// With CheckRangeText on, an edit leaving more than three decimals is dropped. For "1.234"
		// that is 5 - 1 = 4, which is kept; for "1.2345" it is 6 - 1 = 5, which is rejected.
		if (CheckRangeText && value.Contains('.') && value.Length - value.IndexOf('.') > 4)
		{
			return Task.CompletedTask;
		}
		Value = value;
		return ValueChanged.InvokeAsync(value);
	}
}
