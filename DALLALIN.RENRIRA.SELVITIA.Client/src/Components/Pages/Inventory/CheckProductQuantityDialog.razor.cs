/*
 * Shows a dialog for entering a counted quantity for one product spec in one warehouse, and asks
 * for a batch number as well when BatchStockFlag is 1. The incoming parameters are copied once
 * into private fields. The stepper and the batch select then write back into those fields through
 * their change callbacks. Confirming, whether from the footer or through the Enter handler, checks
 * the batch rule, sends an InventoryQuantityVModel to CheckQuantityChanged and then closes with
 * that same object. Cancel closes with no result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory
{
    public class CheckProductQuantityDialog : BaseOverlayComp
    {
        /// <summary>
        /// Scoped-CSS attribute added to each element this class builds, so the component's scoped
        /// styles match them; the label markup at 100 and 116 repeats the same attribute inline.
        /// </summary>
        private const string CssScope = "b-nmloh6q3b2";

        /// <summary>
        /// Working copies of the quantity and batch parameters; the user edits these, and the
        /// parameters themselves are never written back.
        /// </summary>
        private decimal _checkQuantity;
        private string _batchNo;

        [Parameter]
        public long SpecId { get; set; }

        [Parameter]
        public long WarehouseId{ get; set; }

        [Parameter]
        public string? ProductName { get; set; }

        [Parameter]
        public string? ProductNo { get; set; }

        [Parameter]
        public decimal CheckQuantity { get; set; }

        [Parameter]
        public int BatchStockFlag { get; set; }

        [Parameter]
        public string? BatchNo { get; set; }

        [Parameter]
        public EventCallback<InventoryQuantityVModel> CheckQuantityChanged { get; set; }

        /// <summary>
        /// Returns true to turn on the base overlay's shortcut-key behaviour for this dialog.
        /// </summary>
        protected override bool EnabledShortcutKey => true;

        protected override async Task OnInitializedAsync()
        {
            // This runs only once per component instance, so a later parent re-render that passes
            // new parameter values does not overwrite what the user has entered.
            _checkQuantity = CheckQuantity;
            _batchNo = BatchNo;
            await base.OnInitializedAsync();
        }

        protected override async Task OnEnter()
        {
            // A flag of 1 means the batch select is rendered and a batch is required; without one,
            // an error is shown, the dialog stays open and the callback is not raised.
            if(BatchStockFlag == 1 && _batchNo.IsNullOrEmpty())
            {
                await ShowError("请选择批次号");
                return;
            }
            InventoryQuantityVModel ret = new InventoryQuantityVModel()
            {
                BatchNo = _batchNo,
                Quantity = _checkQuantity
            };
            // The parent's callback runs before Close, so the parent has the value before the
            // overlay goes away; if no handler is bound, invoking the empty EventCallback does
            // nothing.
            await CheckQuantityChanged.InvokeAsync(ret);
            await Close(ret);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The render tree is built by hand, so each sequence number must stay a fixed constant
            // for its source position, or the renderer's diff will mismatch elements.
            builder.OpenComponent<DialogLayoutComp>(0);
            builder.AddComponentParameter(1, "ShowHeader", false);
            builder.AddComponentParameter(2, "ShowFooter", true);
            builder.AddComponentParameter(3, "OnCancel", (Func<Task>)Close);
            builder.AddComponentParameter(4, "OnConfirm", (Func<Task>)OnEnter);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "product");
                content.AddAttribute(8, CssScope);

                content.OpenElement(9, "div");
                content.AddAttribute(10, "class", "product__name");
                content.AddAttribute(11, CssScope);
                content.AddContent(12, ProductName);
                content.CloseElement();
                content.AddMarkupContent(13, "\r\n        ");

                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "product__barcode");
                content.AddAttribute(16, CssScope);
                content.AddContent(17, ProductNo);
                content.CloseElement();

                // When the flag is not 1, sequence numbers 18 to 29 are skipped as a block, which
                // lets the diff add or remove just the batch row.
                if (BatchStockFlag == 1)
                {
                    content.OpenElement(18, "div");
                    content.AddAttribute(19, "class", "product__form-item");
                    content.AddAttribute(20, CssScope);
                    content.AddMarkupContent(21, "<label class=\"product__form-label\" b-nmloh6q3b2>批次</label>\r\n                ");
                    content.OpenComponent<FieldSelectBatchNoComp>(22);
                    content.AddComponentParameter(23, "Class", "product__form-control");
                    content.AddComponentParameter(24, "Type", FieldSelectType.Style1);
                    content.AddComponentParameter(25, "Placeholder", "请选择批次号");
                    content.AddComponentParameter(26, "WarehouseId", WarehouseId);
                    content.AddComponentParameter(27, "SpecId", SpecId);
                    content.AddComponentParameter(28, "SelectedValue", _batchNo);
                    // Together with SelectedValue this forms a two-way binding, so the choice
                    // lands in _batchNo and is read by OnEnter.
                    content.AddComponentParameter(29, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => _batchNo = value));
                    content.CloseComponent();
                    content.CloseElement();
                }

                content.OpenElement(30, "div");
                content.AddAttribute(31, "class", "product__form-item");
                content.AddAttribute(32, CssScope);
                content.AddMarkupContent(33, "<label class=\"product__form-label\" b-nmloh6q3b2>数量</label>\r\n            ");
                content.OpenComponent<StepperComp>(34);
                content.AddComponentParameter(35, "Class", "product__form-control");
                // Focuses the quantity stepper when the dialog opens, so the count can be typed
                // straight in and confirmed.
                content.AddComponentParameter(36, "AutoFocus", true);
                content.AddComponentParameter(37, "Type", NumberInputType.Style2);
                content.AddComponentParameter(38, "Format", NumberInputFormat.Decimal4);
                // Gives the stepper a lower bound of zero, so a negative count cannot be entered.
                content.AddComponentParameter(39, "Min", (decimal?)0m);
                content.AddComponentParameter(40, "Value", _checkQuantity);
                content.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => _checkQuantity = value));
                content.CloseComponent();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
