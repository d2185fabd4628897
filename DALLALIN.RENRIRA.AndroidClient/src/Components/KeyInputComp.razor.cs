/*
 * Blazor key-pad input: each key press is applied to Value through FloatNoKeyboardComp.Press with
 * the Length limit, and the new text is sent to the parent through ValueChanged so the binding
 * stays two-way.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class KeyInputComp : BaseComponent, IDisposable
{
    [Parameter] public int Length { get; set; }

    [Parameter] public string Value { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    [Parameter] public bool Disable { get; set; }

	[Parameter] public bool CheckRangeText { get; set; }

    /// <summary>
    /// 按键：数字，Length大于0时限制位数
    /// </summary>
    private Task OnKey(string key)
    {
        if (Disable)
        {
            return Task.CompletedTask;
        }
        var value = FloatNoKeyboardComp.Press(Value, key, false, Length);
        // With CheckRangeText on, a result with any non-digit is dropped and Value keeps its old
        // text; an empty result still passes, so clearing the input works.
        if (CheckRangeText && value.Length > 0 && !value.All(char.IsDigit))
        {
            return Task.CompletedTask;
        }
        Value = value;
        return ValueChanged.InvokeAsync(value);
    }

    public void Dispose()
    {
    }
}
