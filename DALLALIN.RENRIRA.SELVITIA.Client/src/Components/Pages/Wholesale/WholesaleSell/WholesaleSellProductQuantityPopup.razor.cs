/*
 * Renders a wholesale line-item popup where the user edits price, box count, quantity, gift
 * quantity, amount and, for batch-tracked products, a batch number, all written directly onto the
 * Current model passed in by the parent. Both the confirm button and OnEnter hand the edited
 * Current to OnSubmit, and the popup closes only when that returns true or when no OnSubmit is
 * set. The render tree is built by hand: BuildRenderTree places BuildContent and BuildFooter into
 * a PopupLayoutComp, and small helpers emit the repeated detail rows, action rows, steppers and
 * the batch selector.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell
{
    public class WholesaleSellProductQuantityPopup : BaseOverlayComp
    {
        /// <summary>
        /// Added as a valueless attribute to every element this component emits, so its isolated
        /// CSS selectors match them; any new element needs it too or it goes unstyled.
        /// </summary>
        private const string ScopeAttribute = "b-uwuvfloquk";

        [Parameter]
        [EditorRequired]
        public WholesaleTicketProductVModel Current { get; set; }

        [Parameter]
        [EditorRequired]
        public WholesaleSettingVModel Setting { get; set; }
        
        [Parameter]
        [EditorRequired]
        public Func<WholesaleTicketProductVModel, Task<bool>> OnSubmit { get; set; }

        protected override bool EnabledShortcutKey => true;
        /// <summary>
        /// The confirm button calls this same method, so both paths share the rule that a false
        /// result from OnSubmit keeps the popup open for further edits.
        /// </summary>
        protected override async Task OnEnter()
        {
            if (OnSubmit != null)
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

        #region events

        /// <summary>
        /// Only Current.quantity is set here, from the entered box count and Current.purchaseSpec
        /// through Multiply4Fix. This handler arrives as a plain Func rather than an EventCallback
        /// bound to this component, so StateHasChanged is needed for the quantity stepper to show
        /// the new value.
        /// </summary>
        private Task InputQty(decimal qty)
        {
            Current.quantity = Multiply4Fix(qty, Current.purchaseSpec);
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Typing an amount does not store it; it changes the unit price, which Divide4Fix computes
        /// from the amount and the current quantity. StateHasChanged is needed for the same reason
        /// as in InputQty.
        /// </summary>
        private Task InputAmount(decimal amount)
        {
            Current.price = Divide4Fix(amount, Current.quantity, 1m);
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fires when the selector reports a chosen batch item; a null item leaves the earlier
        /// batch, stock and date fields as they were. batchNo is also set separately through
        /// SelectedValueChanged in BatchSelect.
        /// </summary>
        private Task ChangedItemForBatchNo(ProductBatchStockVModel item)
        {
            if (item != null)
            {
                Current.batchNo = item.batchNo;
                Current.warehouseStock = item.remainQuantity;
                Current.productionDate = item.productionDate;
                Current.expiryTime = item.expiryTime;
            }
            return Task.CompletedTask;
        }
        #endregion

        #region render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "ShowHeader", false);
            builder.AddComponentParameter(2, "Position", PositionType.Top);
            // The explicit Func<Task> cast picks a delegate type for the Close method group, since
            // the parameter value is passed as object.
            builder.AddComponentParameter(3, "OnClose", (Func<Task>)Close);
            builder.AddAttribute(4, "Content", (RenderFragment)BuildContent);
            builder.AddAttribute(5, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // Sequence numbers step by three after each OpenDiv because that helper uses sequence,
            // sequence+1 and sequence+2. Fixed numbers keep Blazor's diff stable when the
            // conditional price rows appear or vanish.
            OpenDiv(builder, 0, "b-pe-form b-pe-form--wholesale");

            OpenDiv(builder, 3, "b-pe-form__content");
            OpenDiv(builder, 6, "b-pe-form__image");
            builder.OpenComponent<ImgComp>(9);
            builder.AddComponentParameter(10, "ImgUrl", Current.storageAddress);
            builder.AddComponentParameter(11, "ImgDefUrl", "/images/empty/product_image_empty.png");
            builder.AddComponentParameter(12, "Alt", Current.productName);
            builder.CloseComponent();
            // Closes the image div; the three closes below end details, info and content in that
            // order.
            builder.CloseElement();

            OpenDiv(builder, 13, "b-pe-form__info");
            OpenDiv(builder, 16, "b-pe-form__name");
            builder.AddContent(19, Current.productName);
            builder.CloseElement();
            OpenDiv(builder, 20, "b-pe-form__barcode");
            builder.AddContent(23, Current.productNo);
            builder.CloseElement();
            OpenDiv(builder, 24, "b-pe-form__details");
            AddDetailItem(builder, 27, "单位：", Current.unitName);
            // The sale-price row appears only when CanViewPrice allows it; the unit and spec rows
            // always render.
            if (CanViewPrice(PriceType.SalePrice))
            {
                AddDetailItem(builder, 28, "售价：", Current.salePrice);
            }
            AddDetailItem(builder, 29, "规格：", Current.specName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            OpenDiv(builder, 30, "b-pe-form__actions");
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                // Price is read-only if either the setting forbids changing sell prices or
                // CanEditPrice denies the wholesale price.
                AddActionItem(builder, 33, "批发价：",
                    Stepper(Current.price, !Setting.CanModifySellPrice || !CanEditPrice(PriceType.WholesalePrice),
                        valueChanged: value => Current.price = value));
            }
            // The box-count stepper passes no ValueChanged, so edits reach the model only through
            // InputQty.
            AddActionItem(builder, 34, "箱数：",
                Stepper(Current.qty, !Setting.CanModifySellQuantity, onValueChanged: InputQty));
            // Autofocus goes to quantity, so Enter can confirm right after typing it.
            AddActionItem(builder, 35, "数量：",
                Stepper(Current.quantity, !Setting.CanModifySellQuantity,
                    valueChanged: value => Current.quantity = value, autoFocus: true));
            AddActionItem(builder, 36, "赠送：",
                Stepper(Current.giftQuantity, !Setting.CanModifySellQuantity,
                    valueChanged: value => Current.giftQuantity = value));
            if (CanViewPrice(PriceType.WholesalePrice))
            {
                AddActionItem(builder, 37, "金额：",
                    Stepper(Current.amount, !Setting.CanModifySellPrice || !CanEditPrice(PriceType.WholesalePrice),
                        onValueChanged: InputAmount));
            }
            // The batch row shows only when batchStockFlag equals 1 and spans two grid columns.
            if (Current.batchStockFlag == 1)
            {
                AddActionItem(builder, 38, "批次：", BatchSelect(), "grid-column: span 2; margin-top: 0.1875rem;");
            }
            builder.CloseElement();

            // Closes the outer form div opened first in this method.
            builder.CloseElement();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            OpenDiv(builder, 0, "m-action-bar");

            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // Cancel calls Close with no argument, whereas the confirm path calls Close(true) and
            // goes through OnSubmit.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddMarkupContent(7, "取消");
            builder.CloseElement();

            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            builder.AddAttribute(11, ScopeAttribute);
            builder.AddMarkupContent(12, "确定");
            builder.CloseElement();

            builder.CloseElement();
        }

        private static void OpenDiv(RenderTreeBuilder builder, int sequence, string cssClass)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, ScopeAttribute);
        }

        /// <summary>
        /// Wrapping the row in a region gives its inner sequence numbers their own scope starting
        /// at 0, so only the caller's single sequence must be unique across calls.
        /// </summary>
        private static void AddDetailItem(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            OpenDiv(builder, 0, "b-pe-form__detail-item");
            // The label is emitted as raw markup, so the scope attribute is written into the
            // string by hand.
            builder.AddMarkupContent(3, $"<label class=\"b-pe-form__detail-label\" {ScopeAttribute}>{label}</label>\n");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "b-pe-form__detail-value");
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddContent(7, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same region scheme as AddDetailItem; the style attribute is added only when non-null,
        /// leaving sequence 2 unused otherwise.
        /// </summary>
        private static void AddActionItem(RenderTreeBuilder builder, int sequence, string label, RenderFragment control, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-pe-form__atcion-item");
            if (style != null)
            {
                builder.AddAttribute(2, "style", style);
            }
            builder.AddAttribute(3, ScopeAttribute);
            builder.AddMarkupContent(4, $"<div class=\"b-pe-form__atcion-label\" {ScopeAttribute}>{label}</div>\n");
            OpenDiv(builder, 5, "b-pe-form__atcion-control");
            builder.AddContent(8, control);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a fragment for StepperComp with a minimum of 0. A valueChanged action is wrapped
        /// in an EventCallback bound to this component, which re-renders it after the change; an
        /// onValueChanged Func is passed raw, and its handler must refresh the view itself.
        /// </summary>
        private RenderFragment Stepper(decimal value, bool disabled, Action<decimal> valueChanged = null,
            Func<decimal, Task> onValueChanged = null, bool autoFocus = false) => builder =>
        {
            builder.OpenComponent<StepperComp>(0);
            if (autoFocus)
            {
                builder.AddComponentParameter(1, "AutoFocus", true);
            }
            builder.AddComponentParameter(2, "Type", NumberInputType.Style3);
            builder.AddComponentParameter(3, "Format", NumberInputFormat.Decimal4);
            builder.AddComponentParameter(4, "Min", (decimal?)0m);
            builder.AddComponentParameter(5, "Disabled", disabled);
            builder.AddComponentParameter(6, "Value", value);
            if (valueChanged != null)
            {
                builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, valueChanged));
            }
            if (onValueChanged != null)
            {
                builder.AddComponentParameter(8, "OnValueChanged", onValueChanged);
            }
            builder.CloseComponent();
        };

        /// <summary>
        /// Builds the batch selector; it receives Current.warehouseId and Current.specId, two-way
        /// binds Current.batchNo, and routes the chosen item's details to ChangedItemForBatchNo.
        /// </summary>
        private RenderFragment BatchSelect() => builder =>
        {
            builder.OpenComponent<FieldSelectBatchNoComp>(0);
            builder.AddComponentParameter(1, "Type", FieldSelectType.Style2);
            builder.AddComponentParameter(2, "WarehouseId", Current.warehouseId);
            builder.AddComponentParameter(3, "SpecId", Current.specId);
            builder.AddComponentParameter(4, "OnChangedItem", (Func<ProductBatchStockVModel, Task>)ChangedItemForBatchNo);
            builder.AddComponentParameter(5, "Placeholder", "请选择批次号");
            builder.AddComponentParameter(6, "SelectedValue", Current.batchNo);
            builder.AddComponentParameter(7, "SelectedValueChanged",
                EventCallback.Factory.Create<string>(this, value => Current.batchNo = value));
            builder.CloseComponent();
        };
        #endregion
    }
}
