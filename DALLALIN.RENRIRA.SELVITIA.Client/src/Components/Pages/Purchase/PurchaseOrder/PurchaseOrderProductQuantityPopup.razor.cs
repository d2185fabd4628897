/*
 * Shows a popup for setting a purchase order line's price, box count and quantity, all read from
 * and written back into the shared Current dictionary. Each stepper edit goes through
 * InputPurPrice, InputQty or InputQuantity, which update Current and re-render, so the amount line
 * and the other stepper follow. BuildRenderTree wraps the content and footer fragments in
 * PopupLayoutComp. Confirming, by the button or through OnEnter, passes Current, the effective
 * purchase price and the quantity to OnSubmit, and the popup closes only if that returns true.
 * Because Current is the caller's own dictionary, edits remain there even when the popup is
 * cancelled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder
{
    public class PurchaseOrderProductQuantityPopup : BaseOverlayComp
    {
        /// <summary>
        /// Added to every element and inline label so the scoped stylesheet rules match this
        /// component's markup.
        /// </summary>
        private const string ScopeAttribute = "b-7e8m1uplr8";

        /// <summary>
        /// Product row whose keys (price, newPurPrice, quantity, qty, purchaseSpec, productName and
        /// others) are read and mutated in place.
        /// </summary>
        [Parameter][EditorRequired]
        public Dictionary<string, object> Current { get; set; }
        /// <summary>
        /// Gets the row, the effective purchase price and the quantity; a false result keeps the
        /// popup open.
        /// </summary>
        [Parameter][EditorRequired]
        public Func<Dictionary<string, object>, decimal, decimal, Task<bool>> OnSubmit { get; set; }

        /// <summary>
        /// Returning true opts this overlay into the base class's shortcut-key handling, which
        /// calls OnEnter.
        /// </summary>
        protected override bool EnabledShortcutKey => true;

        protected override async Task OnEnter()
        {
            // With no submit handler there is nothing to validate, so confirming simply closes.
            if (OnSubmit != null)
            {
                var result = await OnSubmit(Current, PurPrice, Current.GetValueOrDefault("quantity").ToDecimal());
                if (result)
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
        /// The edited "price" key wins once InputPurPrice has set it; before any edit the row's
        /// "newPurPrice" is shown and submitted.
        /// </summary>
        private decimal PurPrice
        {
            get
            {
                if (Current.ContainsKey("price")) return Current.GetValueOrDefault("price").ToDecimal();
                return Current.GetValueOrDefault("newPurPrice").ToDecimal();
            }
        }

        /// <summary>
        /// Editing the unit quantity recomputes the box count by dividing by purchaseSpec; the
        /// value 1 is passed to Divide4Fix alongside the spec.
        /// </summary>
        private Task InputQuantity(decimal quantity)
        {
            var purchaseSpec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();
            // Both keys are written so the two steppers stay consistent on the next render.
            Current["quantity"] = quantity;
            Current["qty"] = Divide4Fix(quantity, purchaseSpec, 1);

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// For spec 12, entering 2 boxes sets quantity to the Multiply4Fix product of 2 and 12,
        /// while qty keeps the entered 2.
        /// </summary>
        private Task InputQty(decimal qty)
        {
            var purchaseSpec = Current.GetValueOrDefault("purchaseSpec").ToDecimal();

            // A missing, zero or negative spec counts as 1 box per unit, so quantity then equals
            // qty.
            if (purchaseSpec <= 0) purchaseSpec = 1;
            Current["quantity"] = Multiply4Fix(qty, purchaseSpec);
            Current["qty"] = qty;

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stores the edit under "price", which from then on overrides "newPurPrice" in PurPrice.
        /// </summary>
        private Task InputPurPrice(decimal price)
        {
            Current["price"] = price;

            StateHasChanged();
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The popup has no header, sits at the top, and routes its own close request to Close.
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "ShowHeader", false);
            builder.AddComponentParameter(2, "Position", PositionType.Top);
            builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the product image and info block, then the steppers; a fixed sequence number
        /// per source position lets Blazor diff correctly when the permission checks add or drop
        /// items.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-pe-form__content");
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "b-pe-form__image");
            builder.AddAttribute(8, ScopeAttribute);
            builder.OpenComponent<ImgComp>(9);
            builder.AddComponentParameter(10, "ImgUrl", Current.GetValueOrDefault("storageAddress").ToStr());
            // Fallback image used when the row's storageAddress is empty or fails to load.
            builder.AddComponentParameter(11, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(12, "Alt", Current.GetValueOrDefault("productName").ToStr());
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(13, "\n                ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "b-pe-form__info");
            builder.AddAttribute(16, ScopeAttribute);

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "b-pe-form__name");
            builder.AddAttribute(19, ScopeAttribute);
            builder.AddContent(20, Current.GetValueOrDefault("productName"));
            builder.CloseElement();

            builder.AddMarkupContent(21, "\n                    ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "b-pe-form__barcode");
            builder.AddAttribute(24, ScopeAttribute);
            builder.AddContent(25, Current.GetValueOrDefault("productNo"));
            builder.CloseElement();

            builder.AddMarkupContent(26, "\n                    ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "b-pe-form__details");
            builder.AddAttribute(29, ScopeAttribute);

            // Labels read unit, sale price, spec and amount; the two price-related items appear
            // only when the matching price permission allows viewing.
            BuildDetailItem(builder, 30, "单位：", Current.GetValueOrDefault("unitName"));
            if (CanViewPrice(PriceType.Sale))
            {
                BuildDetailItem(builder, 31, "售价：", Current.GetValueOrDefault("salePrice").ToDecimal().Retain2Fix());
            }
            BuildDetailItem(builder, 32, "规格：", Current.GetValueOrDefault("specName"));
            if (CanViewPrice(PriceType.Purchase))
            {
                // Amount is the effective purchase price times the current quantity, recomputed on
                // every render after a stepper edit.
                BuildDetailItem(builder, 33, "金额：", Multiply2Fix(PurPrice, Current.GetValueOrDefault("quantity").ToDecimal()));
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(34, "\n            ");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "b-pe-form__actions");
            builder.AddAttribute(37, ScopeAttribute);

            if (CanViewPrice(PriceType.Purchase))
            {
                // The price stepper shows whenever purchase prices may be viewed, but is disabled
                // unless they may also be edited.
                BuildStepperItem(builder, 38, "进价：", PurPrice, InputPurPrice, disabled: !CanEditPrice(PriceType.Purchase));
            }
            BuildStepperItem(builder, 39, "箱数：", Current.GetValueOrDefault("qty").ToDecimal(), InputQty);
            builder.AddMarkupContent(40, "\n                ");
            // Quantity receives focus when the popup opens, so typing a number and confirming
            // needs no extra click.
            BuildStepperItem(builder, 41, "数量：", Current.GetValueOrDefault("quantity").ToDecimal(), InputQuantity, autoFocus: true);

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// OpenRegion makes the inner sequence numbers local, so this helper can restart at 0 and
        /// be called several times with only the outer sequence differing.
        /// </summary>
        private static void BuildDetailItem(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form__detail-item");
            builder.AddAttribute(2, ScopeAttribute);
            // The label is written as raw markup, so the label text is inserted without HTML
            // encoding.
            builder.AddMarkupContent(3, $"<label class=\"b-pe-form__detail-label\" {ScopeAttribute}>{label}</label>\n                            ");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "b-pe-form__detail-value");
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddContent(7, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// A null disabled leaves the Disabled parameter unset so the stepper keeps its own
        /// default, while false sets it explicitly.
        /// </summary>
        private static void BuildStepperItem(RenderTreeBuilder builder, int sequence, string label, decimal value,
            Func<decimal, Task> onValueChanged, bool? disabled = null, bool autoFocus = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form__atcion-item");
            builder.AddAttribute(2, ScopeAttribute);
            builder.AddMarkupContent(3, $"<div class=\"b-pe-form__atcion-label\" {ScopeAttribute}>{label}</div>\n                    ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "b-pe-form__atcion-control");
            builder.AddAttribute(6, ScopeAttribute);
            builder.OpenComponent<StepperComp>(7);
            if (autoFocus)
            {
                builder.AddComponentParameter(8, "AutoFocus", true);
            }
            if (disabled.HasValue)
            {
                builder.AddComponentParameter(9, "Disabled", disabled.Value);
            }
            builder.AddComponentParameter(10, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(11, "Format", NumberInputFormat.Decimal4);
            // Every stepper uses four-decimal formatting and rejects values below zero.
            builder.AddComponentParameter(12, "Min", (decimal?)0m);
            builder.AddComponentParameter(13, "Value", value);
            builder.AddComponentParameter(14, "OnValueChanged", onValueChanged);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-action-bar");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Cancel calls Close without the true argument that the confirm path passes.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => Close())));
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddMarkupContent(7, "取消");
            builder.CloseElement();

            builder.AddMarkupContent(8, "\n            ");

            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Confirm runs the same OnEnter path as the keyboard shortcut, so submit-and-close
            // behaves the same both ways.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddMarkupContent(13, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
