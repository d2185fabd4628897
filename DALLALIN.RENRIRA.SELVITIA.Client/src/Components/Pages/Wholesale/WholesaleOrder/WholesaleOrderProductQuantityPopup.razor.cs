/*
 * A popup for editing one wholesale ticket line: it shows the product's image, name, number, unit,
 * spec and (if permitted) sale price, and offers steppers for wholesale price, box count,
 * quantity, gift quantity and amount. Every stepper writes straight into the shared `Current`
 * model, so edits take effect before any confirmation. Changing the box count recomputes
 * `quantity`, and changing the amount recomputes `price`. Confirming, by the footer button or
 * through `OnEnter`, passes `Current` to `OnSubmit`, and the popup closes only when that returns
 * true or no handler is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder
{
    public class WholesaleOrderProductQuantityPopup : BaseOverlayComp
    {
        /// <summary>
        /// Added as a bare attribute on every rendered element so the scoped CSS for this popup
        /// matches. It must stay in step with the stylesheet's scope.
        /// </summary>
        private const string ScopeAttribute = "b-npqgpz952i";

        [Parameter, EditorRequired]
        public WholesaleTicketProductVModel Current { get; set; }

        [Parameter, EditorRequired]
        public Func<WholesaleTicketProductVModel, Task<bool>> OnSubmit { get; set; }

        protected override bool EnabledShortcutKey { get => true; }

        /// <summary>
        /// The footer confirm button also routes here, so both ways of confirming follow one path.
        /// A false result from `OnSubmit` skips `Close`, leaving the user in the form to correct
        /// input.
        /// </summary>
        protected override async Task OnEnter()
        {
            if (OnSubmit is not null)
            {
                if (await OnSubmit(Current))
                {
                    await Close(true);
                }
            }
            else
            {
                await Close(true);
            }
        }

        /// <summary>
        /// Plain `Func` handler for the box-count stepper. `quantity` is derived from the entered
        /// box count and `Current.purchaseSpec` via `Multiply4Fix`, overwriting whatever was typed
        /// in the quantity stepper.
        /// </summary>
        private Task InputQty(decimal qty)
        {
            Current.quantity = Multiply4Fix(qty, Current.purchaseSpec);

            // Needed because this handler is a plain delegate, not an `EventCallback` bound to
            // this component, so no re-render happens automatically. Without it the quantity
            // stepper would keep showing the old value.
            StateHasChanged();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Back-computes the unit price from the entered amount and the current `quantity` through
        /// `Divide4Fix`. Because `quantity` is the divisor, it should be set before the amount is
        /// entered.
        /// </summary>
        private Task InputAmount(decimal amount)
        {
            Current.price = Divide4Fix(amount, Current.quantity, 1m);

            StateHasChanged();

            return Task.CompletedTask;
        }

        /// <summary>
        /// The popup is a top-positioned `PopupLayoutComp` without a header. Body and footer are
        /// passed as render fragments bound to the methods below, so they re-render with this
        /// component's state.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "ShowHeader", false);
            builder.AddComponentParameter(2, "Position", PositionType.Top);
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)RenderContent);
            builder.AddAttribute(5, "Footer", (RenderFragment)RenderFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Fixed sequence numbers are kept even inside the conditional branches, so Blazor's diff
        /// can match elements when price visibility changes between renders.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form b-pe-form--wholesale");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-pe-form__content");
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "b-pe-form__image");
            builder.AddAttribute(8, ScopeAttribute);
            builder.OpenComponent<ImgComp>(9);
            builder.AddComponentParameter(10, "ImgUrl", Current.storageAddress);
            builder.AddComponentParameter(11, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(12, "Alt", Current.productName);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "b-pe-form__info");
            builder.AddAttribute(15, ScopeAttribute);
            RenderTextElement(builder, 16, "b-pe-form__name", Current.productName);
            RenderTextElement(builder, 17, "b-pe-form__barcode", Current.productNo);

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-pe-form__details");
            builder.AddAttribute(20, ScopeAttribute);
            RenderDetailItem(builder, 21, "单位：", Current.unitName);
            // The sale-price row is rendered only when `CanViewPrice` allows it. The other rows
            // always appear.
            if (CanViewPrice(PriceType.SalePrice))
            {
                RenderDetailItem(builder, 22, "售价：", Current.salePrice);
            }
            RenderDetailItem(builder, 23, "规格：", Current.specName);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "b-pe-form__actions");
            builder.AddAttribute(26, ScopeAttribute);
            // The wholesale price and amount steppers share the same view check, so either both
            // are shown or neither is. The box, quantity and gift steppers are always present.
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                RenderActionItem(builder, 27, "批发价：", RenderPriceStepper);
            }
            RenderActionItem(builder, 28, "箱数：", RenderQtyStepper);
            RenderActionItem(builder, 29, "数量：", RenderQuantityStepper);
            RenderActionItem(builder, 30, "赠送：", RenderGiftQuantityStepper);
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                RenderActionItem(builder, 31, "金额：", RenderAmountStepper);
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-action-bar");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Cancel calls `Close()` without the `true` argument that a confirm passes, and it
            // never invokes `OnSubmit`. Edits already written into `Current` are not reverted
            // here.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddContent(7, "取消");
            builder.CloseElement();

            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(11, ScopeAttribute);
            builder.AddContent(12, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// `OpenRegion` gives the helper its own sequence space, so it can number from 0 and still
        /// be called several times from one parent with different `sequence` values.
        /// </summary>
        private static void RenderTextElement(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddAttribute(2, ScopeAttribute);
            builder.AddContent(3, text);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// `value` is an object so both strings and the decimal sale price can be passed.
        /// `AddContent` renders it with its default string conversion.
        /// </summary>
        private static void RenderDetailItem(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form__detail-item");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "class", "b-pe-form__detail-label");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, label);
            builder.CloseElement();

            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "b-pe-form__detail-value");
            builder.AddAttribute(9, ScopeAttribute);
            builder.AddContent(10, value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// `control` is one of the stepper render methods, inserted as a child fragment. The region
        /// keeps each call's numbering independent, as in `RenderTextElement`.
        /// </summary>
        private static void RenderActionItem(RenderTreeBuilder builder, int sequence, string label, RenderFragment control)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form__atcion-item");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-pe-form__atcion-label");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, label);
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "b-pe-form__atcion-control");
            builder.AddAttribute(9, ScopeAttribute);
            builder.AddContent(10, control);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Opens the component and adds only the shared parameters (4-decimal format, minimum 0).
        /// Callers must add their own parameters from sequence 4 upward and then call
        /// `CloseComponent`, or the render tree is left unbalanced.
        /// </summary>
        private static void OpenStepper(RenderTreeBuilder builder)
        {
            builder.OpenComponent<StepperComp>(0);
            builder.AddComponentParameter(1, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(2, "Format", NumberInputFormat.Decimal4);
            builder.AddComponentParameter(3, "Min", (decimal?)0m);
        }

        private void RenderPriceStepper(RenderTreeBuilder builder)
        {
            OpenStepper(builder);
            // The price can be seen but made read-only: editing is checked separately through
            // `CanEditPrice`.
            builder.AddComponentParameter(4, "Disabled", !CanEditPrice(PriceType.WholesalePrice));
            builder.AddComponentParameter(5, "Value", Current.price);
            // Bound through an `EventCallback` with this component as receiver, which re-renders
            // the popup after each change. Unlike the box and amount steppers, this does not
            // recompute any other field.
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.price = value));
            builder.CloseComponent();
        }

        private void RenderQtyStepper(RenderTreeBuilder builder)
        {
            OpenStepper(builder);
            builder.AddComponentParameter(4, "Value", Current.qty);
            // Uses `OnValueChanged` with `InputQty` instead of two-way binding, so a change to the
            // box count flows into `quantity` rather than into `Current.qty`.
            builder.AddComponentParameter(5, "OnValueChanged", new Func<decimal, Task>(InputQty));
            builder.CloseComponent();
        }

        private void RenderQuantityStepper(RenderTreeBuilder builder)
        {
            OpenStepper(builder);
            // Quantity is the field focused when the popup opens.
            builder.AddComponentParameter(4, "AutoFocus", true);
            builder.AddComponentParameter(5, "Value", Current.quantity);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.quantity = value));
            builder.CloseComponent();
        }

        private void RenderGiftQuantityStepper(RenderTreeBuilder builder)
        {
            OpenStepper(builder);
            builder.AddComponentParameter(4, "Value", Current.giftQuantity);
            // Gift quantity is stored on its own and takes part in no derived calculation in this
            // component.
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Current.giftQuantity = value));
            builder.CloseComponent();
        }

        private void RenderAmountStepper(RenderTreeBuilder builder)
        {
            OpenStepper(builder);
            // Like the price stepper, it is disabled without wholesale-price edit rights. A change
            // goes to `InputAmount`, which rewrites `price`, not `amount`.
            builder.AddComponentParameter(4, "Disabled", !CanEditPrice(PriceType.WholesalePrice));
            builder.AddComponentParameter(5, "Value", Current.amount);
            builder.AddComponentParameter(6, "OnValueChanged", new Func<decimal, Task>(InputAmount));
            builder.CloseComponent();
        }
    }
}
