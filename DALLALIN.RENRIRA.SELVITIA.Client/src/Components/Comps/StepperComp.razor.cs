/*
 * Renders a numeric stepper made of a minus button, a number input and a plus button. Each change
 * path (clicking minus, clicking plus, or committing typed text) sets Value and runs
 * AfterChagedValue. That method clamps to Min and Max, truncates to the Format precision, then
 * raises ValueChanged and OnValueChanged. The initial Value is truncated in OnInitializedAsync but
 * not clamped.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

[ModuleAutoLoader(AutoInvokeInit = false, AutoInvokeDispose = false)]
public class StepperComp : BaseModuleComp
{
    private const string ScopeId = "b-6zvuya91x3";

    [Parameter]
    public decimal Value { get; set; }

    [Parameter]
    public EventCallback<decimal> ValueChanged { get; set; }

    [Parameter]
    public Func<decimal, Task> OnValueChanged { get; set; }

    [Parameter]
    public decimal? Min { get; set; }

    [Parameter]
    public decimal? Max { get; set; }

    /// <summary>
    /// Amount each button click adds or subtracts; defaults to 1.
    /// </summary>
    [Parameter]
    public decimal Step { get; set; } = decimal.One;

    [Parameter]
    public NumberInputFormat Format { get; set; }

    [Parameter]
    public NumberInputType Type { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool AutoFocus { get; set; }


    protected override async Task OnInitializedAsync()
    {
        FormatValue();
        await base.OnInitializedAsync();
        // Focuses and selects all through JS, but only when the stepper is enabled and AutoFocus
        // is set.
        if(Disabled == false && AutoFocus)
        {
            await JSRuntime.InvokeVoidAsync("inputFocusAndSelectAll", Id);
        }
    }

    async Task OnClickDec()
    {
        // No bound check happens here; CheckValue corrects it afterwards. For example, Value 0
        // with Step 1 and Min 0 gives -1, which is then clamped back to 0.
        Value -= Step;
        await AfterChagedValue();
    }
    async Task OnClickInc()
    {
        Value += Step;
        await AfterChagedValue();
    }
    async Task OnChangeValue(decimal val)
    {
        Value = val;
        await AfterChagedValue();
    }

    async Task AfterChagedValue()
    {
        // Clamping and truncating come before the callbacks, so listeners only see the final
        // value.
        CheckValue();
        await ValueChanged.InvokeAsync(Value);
        OnValueChanged?.Invoke(Value);
    }

    /// <summary>
    /// Min is tested first, and Max only in the else branch. Truncation follows clamping: with Max
    /// 2.555 and Decimal2, 3 becomes 2.555 and then 2.55.
    /// </summary>
    void CheckValue()
    {
        if(Min.HasValue && Value < Min.Value)
        {
            Value = Min.Value;
        }
        else if (Max.HasValue && Value > Max.Value)
        {
            Value = Max.Value;
        }
        FormatValue();
    }

    /// <summary>
    /// Truncates toward zero rather than rounding. With Decimal2, 1.239 becomes 1.23 and -1.239
    /// becomes -1.23. Any other format keeps only the integer part, so 2.7 becomes 2.
    /// </summary>
    void FormatValue()
    {
        Value = Format switch
        {
            NumberInputFormat.Decimal2 => Math.Truncate(Value * 100) / 100,
            NumberInputFormat.Decimal4 => Math.Truncate(Value * 10000) / 10000,
            _ => Math.Truncate(Value),
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "stepper " + Class + " " + MarkAttribute.GetSign(Type) + " " + (Disabled ? "stepper--disabled" : string.Empty));
        builder.AddAttribute(2, "style", Style);
        // Stops click propagation, so clicks inside the stepper don't reach a parent's click
        // handler.
        builder.AddEventStopPropagationAttribute(3, "onclick", true);
        builder.AddAttribute(4, ScopeId);

        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "class", "stepper__btn stepper__btn--minus");
        builder.AddAttribute(7, "disabled", Disabled);
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickDec));
        builder.AddAttribute(9, ScopeId);
        builder.AddMarkupContent(10, "<i class=\"iconfont icon-minus\" b-6zvuya91x3></i>");
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n    ");

        builder.OpenElement(12, "input");
        builder.AddAttribute(13, "id", Id);
        builder.AddAttribute(14, "class", "stepper__input");
        builder.AddAttribute(15, "type", "number");
        builder.AddAttribute(16, "inputmode", "decimal");
        builder.AddAttribute(17, "disabled", Disabled);
        builder.AddAttribute(18, "value", (object)Value.Retain4Fix());
        // onchange fires when the edit is committed, not on each keystroke. The text is converted
        // with ToDecimal and goes through the same clamp path.
        builder.AddAttribute(19, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, async val => await OnChangeValue(val.Value.ToDecimal())));
        builder.AddAttribute(20, ScopeId);
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n    ");

        builder.OpenElement(22, "button");
        builder.AddAttribute(23, "class", "stepper__btn stepper__btn--plus");
        builder.AddAttribute(24, "disabled", Disabled);
        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickInc));
        builder.AddAttribute(26, ScopeId);
        builder.AddMarkupContent(27, "<i class=\"iconfont icon-plus\" b-6zvuya91x3></i>");
        builder.CloseElement();

        builder.CloseElement();
    }
}
