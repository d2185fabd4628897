/*
 * A numeric on-screen keypad for decimal text: each key goes through the shared Press routine,
 * which the finished and integer keypads also call, and the new string is stored in Value and
 * reported through ValueChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class FloatNoKeyboardComp : BaseComponent
{
    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	[Parameter] public EventCallback<bool> DisableChanged { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }

	/// <summary>
	/// 数字键盘的键
	/// </summary>
	private static readonly string[] Keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", ".", "0", "←" };

	/// <summary>
	/// 按一个键：←删除最后一位，C清空，小数点只能有一个；length大于0时限制位数
	/// </summary>
	internal static string Press(string value, string key, bool allowDot, int length = 0)
	{
		value ??= string.Empty;
		switch (key)
		{
			case "←":
				return value.Length > 0 ? value.Substring(0, value.Length - 1) : value;
			case "C":
				return string.Empty;
			case ".":
				// A dot is added only when allowed and only once, and on empty input it becomes
				// "0.": "" gives "0.", "12" gives "12.", and "1.5" stays "1.5".
				return allowDot && !value.Contains('.') ? (value.Length == 0 ? "0." : value + ".") : value;
			default:
				return length > 0 && value.Length >= length ? value : value + key;
		}
	}

	/// <summary>
	/// 按键：CheckRangeText时最多两位小数
	/// </summary>
	private Task OnKey(string key)
	{
		var value = Press(Value, key, true);
		// Rejects a third decimal digit: "1.234" has length 5 and dot index 1, and 5 − 1 = 4 > 3,
		// so Value is left unchanged.
		if (CheckRangeText && value.Contains('.') && value.Length - value.IndexOf('.') > 3)
		{
			return Task.CompletedTask;
		}
		Value = value;
		return ValueChanged.InvokeAsync(value);
	}
}
