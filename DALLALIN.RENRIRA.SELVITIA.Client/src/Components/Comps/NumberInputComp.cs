/*
 * Decimal stepper built from a minus button, a number input and a plus button. Button presses move
 * Value by Step, and typed input replaces it. Each change then passes through AfterChagedValue,
 * which clamps it to Min and Max and truncates it to the precision set by Format, then raises
 * ValueChanged and OnValueChanged. Value is also truncated once during initialization. A later
 * Value passed in by the parent is shown as given until the next change made inside the component.
 * The JS module is used only to focus the input when the component starts.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    [ModuleAutoLoader(AutoInvokeInit =false, AutoInvokeDispose =false)]
    public class NumberInputComp : BaseModuleComp
    {
        private const string ScopeId = "b-n4g2gvubgz";

        [Parameter]
        public decimal Value { get; set; }

        [Parameter]
        public EventCallback<decimal> ValueChanged { get; set; }

        [Parameter]
        public Func<decimal, Task>? OnValueChanged { get; set; }

        [Parameter]
        public decimal? Min { get; set; }

        [Parameter]
        public decimal? Max { get; set; }

        [Parameter]
        public decimal Step { get; set; } = 1;

        [Parameter]
        public NumberInputFormat Format { get; set; }

        [Parameter]
        public NumberInputType Type { get; set; }
        /// <summary>
        /// 是否禁用
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool AutoFocus { get; set; }

        /// <summary>
        /// FormatValue runs before the base initialization. The focus call happens afterwards, and
        /// only when the input is enabled and AutoFocus is set.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            FormatValue();

            await base.OnInitializedAsync();

            if (!Disabled && AutoFocus)
            {
                await Module!.InvokeVoidAsync("inputFocusAndSelectAll", Id);
            }
        }

        /// <summary>
        /// With Value 1, Step 1 and Min 0, one press gives 0. A second press gives -1, which
        /// CheckValue clamps back to 0.
        /// </summary>
        private async Task OnClickDec()
        {
            Value-= Step;

            await AfterChagedValue();
        }

        private async Task OnClickInc()
        {
            Value += Step;

            await AfterChagedValue();
        }

        /// <summary>
        /// Typed text reaches here already converted by ObjectExtend.ToDecimal from the raw change
        /// value.
        /// </summary>
        private async Task OnChangeValue(decimal val)
        {
            Value = val;

            await AfterChagedValue();
        }

        private async Task AfterChagedValue()
        {
            CheckValue();

            // ValueChanged is awaited, but OnValueChanged is started and not awaited.
            await ValueChanged.InvokeAsync(Value);
            OnValueChanged?.Invoke(Value);
        }
 
        /// <summary>
        /// Min is checked first, so Max is not applied to a value that was raised to Min. With Min
        /// 1, Max 10 and Value 12.5, the result is 10, and formatting then truncates it.
        /// </summary>
        private void CheckValue()
        {
            if (Min != null && Value < Min.Value)
            {
                Value = Min.Value;
            }
            else if (Max != null && Value > Max.Value)
            {
                Value = Max.Value;
            }

            FormatValue();
        }

        /// <summary>
        /// Truncates toward zero rather than rounding. With Decimal2, 3.456 becomes 345.6,
        /// truncates to 345, and ends as 3.45, while -3.456 becomes -3.45. Any other Format keeps
        /// only the whole part.
        /// </summary>
        private void FormatValue()
        {
            decimal newValue = Format switch
            {
                NumberInputFormat.Decimal2 => decimal.Truncate(Value * 100) / 100,
                NumberInputFormat.Decimal4 => decimal.Truncate(Value * 10000) / 10000,
                _ => decimal.Truncate(Value),
            };

            Value = newValue;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The class list joins the base class, the caller's Class, the sign obtained from Type
            // through MarkAttribute.GetSign, and the disabled modifier.
            builder.AddAttribute(1, "class", "stepper " + Class + " " + MarkAttribute.GetSign(Type) + " " + (Disabled ? "stepper--disabled" : string.Empty));
            builder.AddAttribute(2, "style", Style);
            // Stops the click from bubbling, so pressing the buttons does not fire a click handler
            // on an enclosing element.
            builder.AddEventStopPropagationAttribute(3, "onclick", true);
            builder.AddAttribute(4, ScopeId);

            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "class", "stepper__btn stepper__btn--minus");
            // When Disabled is false, Blazor omits the boolean attribute entirely.
            builder.AddAttribute(7, "disabled", Disabled);
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickDec));
            builder.AddAttribute(9, ScopeId);
            builder.AddMarkupContent(10, "<i class=\"iconfont icon-minus\" b-n4g2gvubgz></i>");
            builder.CloseElement();

            builder.AddMarkupContent(11, "\r\n    ");

            builder.OpenElement(12, "input");
            builder.AddAttribute(13, "id", Id);
            builder.AddAttribute(14, "class", "stepper__input");
            builder.AddAttribute(15, "type", "number");
            builder.AddAttribute(16, "inputmode", "decimal");
            builder.AddAttribute(17, "disabled", Disabled);
            builder.AddAttribute(18, "value", DecimalExtend.Retain4Fix(Value));
            builder.AddAttribute(19, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, async val =>
            {
                await OnChangeValue(ObjectExtend.ToDecimal(val.Value));
            }));
            builder.AddAttribute(20, ScopeId);
            builder.CloseElement();

            builder.AddMarkupContent(21, "\r\n    ");

            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "class", "stepper__btn stepper__btn--plus");
            builder.AddAttribute(24, "disabled", Disabled);
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickInc));
            builder.AddAttribute(26, ScopeId);
            builder.AddMarkupContent(27, "<i class=\"iconfont icon-plus\" b-n4g2gvubgz></i>");
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    /// <summary>
    /// Each member carries a Mark attribute. The member is passed to MarkAttribute.GetSign to form
    /// part of the stepper's class list.
    /// </summary>
    public enum NumberInputType  
    {
        [Mark("Normal")]
        Normal,
        /// <summary>
        /// 表单（样式一）
        /// </summary>
        [Mark("Style1")]
        Style1,
        /// <summary>
        /// 列表（样式一）
        /// </summary>
        [Mark("ListStyle1")]
        ListStyle1,
    }
}
