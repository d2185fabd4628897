/*
 * Renders the form for creating a purchase return: supplier, return warehouse, an optional source
 * purchase receipt and a remark, followed by a confirm button that opens a product-picking
 * overlay. Every picker writes into the single Ticket model. Choosing a receipt loads its detail
 * lines into SelectedItems, keyed by spec id, and copies the receipt's supplier, warehouse and
 * store onto the ticket; clearing the receipt resets those fields. SelectProduct checks the ticket
 * against the return setting, then passes the same Ticket, Setting and SelectedItems instances to
 * one of two overlays. The render tree is built by hand, and OpenScopedElement stamps the CSS
 * scope attribute on the page's own elements.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    [Layout(typeof(NormalLayout))]
    [Route("/purchase/return/add")]
    public class PurchaseReturnAddPage : BasePurchaseAddPage
    {
        /// <summary>
        /// Added as a valueless attribute to each element this page emits, so the page's scoped
        /// style rules can match them.
        /// </summary>
        private const string CssScope = "b-iuhvz5a9sk";

        /// <summary>
        /// Mutable model that every picker callback writes into and that the overlays receive by
        /// reference.
        /// </summary>
        private PurchaseReturnExtendVModel Ticket { get; set; } = new PurchaseReturnExtendVModel();

        [Inject]
        private PurchaseReceiptService PurchaseReceiptService { get; set; }

        /// <summary>
        /// A null supplier zeroes the id and blanks the text fields rather than leaving the
        /// previous supplier in place. Unlike FillInWarehouse, it does not request a re-render
        /// itself.
        /// </summary>
        private Task FillInSupplier(SupplierVModel supplier)
        {
            Ticket.supplierId = supplier?.id ?? 0;
            Ticket.supplierNo = supplier?.no ?? string.Empty;
            Ticket.supplierName = supplier?.name ?? string.Empty;
            Ticket.managerType = supplier?.managerType ?? string.Empty;
            return Task.CompletedTask;
        }

        private Task FillInWarehouse(WarehouseVModel warehouse)
        {
            Ticket.warehouseId =  warehouse?.id ?? 0;
            Ticket.warehouseNo =  warehouse?.no ?? string.Empty;
            Ticket.warehouseName =  warehouse?.name ?? string.Empty;

            // The store comes from the warehouse, so changing the warehouse also changes the store
            // on the ticket.
            Ticket.storeId = warehouse?.storeId ?? 0;
            Ticket.storeNo = warehouse?.storeNo ?? string.Empty;

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detail lines of the chosen receipt, keyed by spec id and shared with the product
        /// overlays. It is replaced whenever a receipt is picked and emptied when the receipt is
        /// cleared.
        /// </summary>
        Dictionary<long , Dictionary<string , object>> SelectedItems = new Dictionary<long, Dictionary<string, object>>();

        async Task OnChangedItem(Dictionary<string, object> order)
        {
            if (order != null)
            {
                await Invoke(async () =>
                {
                    // Fetches the receipt's detail lines by the selected row's id and copies them
                    // into loosely typed dictionaries, so quantities can be set per key below.
                    var items = ObjectCopyUtil.CopyFrom<List<PurchaseReceiptDetailExtendVModel>, List<Dictionary<string , object>>>(await PurchaseReceiptService.PurchaseReceiptGetDetailExtend(order.GetValueOrDefault("id").ToLong()));

                    items.ForEach(f =>
                    {
                        // Defaults each line to returning everything that was received, gift
                        // quantity included. For example, a line with receiveQuantity 10 and
                        // giftReceiveQuantity 2 starts with returnQuantity 10 and
                        // giftReturnQuantity 2.
                        f["returnQuantity"] = f.GetValueOrDefault("receiveQuantity");
                        f["giftReturnQuantity"] = f.GetValueOrDefault("giftReceiveQuantity");
                    });

                    // Only the first line per spec id is kept. If a receipt has two lines for spec
                    // 5, the second is dropped from the map.
                    SelectedItems = items.GroupBy(o => o.GetValueOrDefault("specId").ToLong()).ToDictionary(g => g.Key,
                        g => g.FirstOrDefault());
                }, () =>
                {
                    // The header fields are taken from the receipt row, overwriting any supplier
                    // or warehouse picked by hand. This is why those pickers are disabled once a
                    // receipt id is set.
                    Ticket.purchaseReceiptId = order.GetValueOrDefault("id").ToLong();
                    Ticket.purchaseReceiptNo = order.GetValueOrDefault("no").ToStr();
                    Ticket.supplierId = order.GetValueOrDefault("supplierId").ToLong();
                    Ticket.supplierNo = order.GetValueOrDefault("supplierNo").ToStr();
                    Ticket.supplierName = order.GetValueOrDefault("supplierName").ToStr();
                    Ticket.managerType = order.GetValueOrDefault("managerType").ToStr();
                    Ticket.warehouseId = order.GetValueOrDefault("warehouseId").ToLong();
                    Ticket.warehouseNo = order.GetValueOrDefault("warehouseNo").ToStr();
                    Ticket.warehouseName = order.GetValueOrDefault("warehouseName").ToStr();
                    Ticket.storeId = order.GetValueOrDefault("storeId").ToLong();
                    Ticket.storeNo = order.GetValueOrDefault("storeNo").ToStr();

                    StateHasChanged();

                    return Task.CompletedTask;
                } , confirmType: DialogType.CommonConfirm);
            }
            else
            {
                // Clearing the receipt resets supplier, warehouse and store too, not just the
                // receipt link, so the user has to pick them again.
                SelectedItems.Clear();
                Ticket.purchaseReceiptId = 0;
                Ticket.purchaseReceiptNo = string.Empty;
                Ticket.supplierId = 0;
                Ticket.supplierNo = string.Empty;
                Ticket.supplierName = string.Empty;
                Ticket.managerType = string.Empty;
                Ticket.warehouseId = 0;
                Ticket.warehouseNo = string.Empty;
                Ticket.warehouseName = string.Empty;
                Ticket.storeId = 0;
                Ticket.storeNo = string.Empty;
                StateHasChanged();
            }
        }

        async Task SelectProduct()
        {
            await Invoke(() =>
            {
                // When the setting does not allow modifying return items, a source receipt is
                // mandatory. The same flag marks the receipt field as required in the render tree.
                ThrowMsgExIF(!Setting.CanModifyReturnItem && Ticket.purchaseReceiptId == 0,
                    "当前设置要求按采购入库单做采购退货单");

                ThrowMsgExIF(Ticket.supplierId == 0, "请选择供应商");
                ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");

                return Task.CompletedTask;
            }, async () =>
            {
                // The product list overlay is used when there is no receipt or items may be
                // changed. The shopping-cart overlay is used only when the return is tied to a
                // receipt and its items are locked to that receipt's lines.
                if (Ticket.purchaseReceiptId == 0 || Setting.CanModifyReturnItem)
                {
                    await OverlayCompService.ShowPopupAsync<PurchaseReturnProductListOverlayPage>(new Dictionary<string, object>()
                    {
                        ["Ticket"] = Ticket, ["Setting"] = Setting, ["SelectedItems"] = SelectedItems
                    });
                }
                else
                {
                    await OverlayCompService.ShowPopupAsync<PurchaseReturnProductShopCartOverlayPage>(new Dictionary<string, object>()
                    {
                        ["Ticket"] = Ticket,
                        ["Setting"] = Setting,
                        ["SelectedItems"] = SelectedItems
                    });
                }
            } , confirmType: DialogType.CommonConfirm);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers must stay fixed constants so the renderer can diff consecutive
            // renders. Each OpenScopedElement call uses three of them (n, n+1, n+2), which is why
            // the numbers skip: 0 uses 0–2, and the header at 3 uses 3–5 before the nav bar at 6.
            OpenScopedElement(builder, 0, "div", "b-oa-page");

            OpenScopedElement(builder, 3, "div", "b-oa-page__header");
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "新建采购退货");
            builder.AddComponentParameter(8, "BackUrl", "purchase/return/list");
            // Stores the rendered nav bar instance in RefNavBarComp after render.
            builder.AddComponentReferenceCapture(9, navBar => { RefNavBarComp = (NavBarComp)navBar; });
            builder.CloseComponent();
            builder.CloseElement();

            OpenScopedElement(builder, 11, "div", "b-oa-page__content");

            builder.OpenComponent<FieldComp>(14);
            builder.AddComponentParameter(15, "Label", "供应商");
            builder.AddComponentParameter(16, "Required", true);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectSupplierComp>(18);
                // Disabled once a receipt is chosen, because the supplier then comes from that
                // receipt.
                content.AddComponentParameter(19, "Disabled", Ticket.purchaseReceiptId > 0);
                content.AddComponentParameter(20, "OnQueryData", new Func<string, Task<List<SupplierVModel>>>(QuerySuppliers));
                content.AddComponentParameter(21, "OnChangedItem", new Func<SupplierVModel, Task>(FillInSupplier));
                content.AddComponentParameter(22, "SelectedValue", Ticket.supplierId);
                // Two-way binding of the id only; the supplier's number and name are filled by the
                // OnChangedItem callback.
                content.AddComponentParameter(23, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, new Action<long>(value => { Ticket.supplierId = value; })));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<FieldComp>(25);
            builder.AddComponentParameter(26, "Label", "退货仓库");
            builder.AddComponentParameter(27, "Required", true);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectWarehouseComp>(29);
                // Locked under the same rule as the supplier picker.
                content.AddComponentParameter(30, "Disabled", Ticket.purchaseReceiptId > 0);
                content.AddComponentParameter(31, "OnChangedItem", new Func<WarehouseVModel, Task>(FillInWarehouse));
                content.AddComponentParameter(32, "SelectedValue", Ticket.warehouseId);
                content.AddComponentParameter(33, "SelectedValueChanged",
                    EventCallback.Factory.Create<long>(this, new Action<long>(value => { Ticket.warehouseId = value; })));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<FieldComp>(35);
            builder.AddComponentParameter(36, "Label", "按单退货");
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectPurchaseReceiptComp>(38);
                // Only the selected id is passed in; all loading and resetting happens in
                // OnChangedItem.
                content.AddComponentParameter(39, "Required", !Setting.CanModifyReturnItem);
                content.AddComponentParameter(40, "SelectedValue", Ticket.purchaseReceiptId);
                content.AddComponentParameter(41, "OnChangedItem", new Func<Dictionary<string, object>, Task>(OnChangedItem));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<FieldComp>(43);
            builder.AddComponentParameter(44, "Label", "备注");
            builder.AddComponentParameter(45, "ShowArrow", false);
            builder.AddAttribute(46, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(47, "input");
                content.AddAttribute(48, "class", "m-field-input");
                content.AddAttribute(49, "placeholder", "请输入");
                // Standard hand-written binding: the value is formatted with the invariant (null)
                // culture, the onchange binder writes the text back to Ticket.description, and
                // SetUpdatesAttributeName tells the renderer that this event updates the value
                // attribute.
                content.AddAttribute(50, "value", BindConverter.FormatValue(Ticket.description, (CultureInfo)null));
                content.AddAttribute(51, "onchange",
                    EventCallback.Factory.CreateBinder(this, new Action<string>(value => { Ticket.description = value; }), Ticket.description, (CultureInfo)null));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(52, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();

            // The footer and action bar take sequences 54–56 and 57–59, so the button starts at
            // 60.
            OpenScopedElement(builder, 54, "div", "b-oa-page__footer");
            OpenScopedElement(builder, 57, "div", "m-action-bar");
            builder.OpenElement(60, "button");
            builder.AddAttribute(61, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Clicking confirm does not save anything by itself; it runs the checks in
            // SelectProduct and opens an overlay.
            builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
            builder.AddAttribute(63, CssScope);
            builder.AddMarkupContent(64, "确定");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits an element with the given class plus the scope attribute, leaving it open; the
        /// caller must close it with CloseElement.
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }
    }
}
