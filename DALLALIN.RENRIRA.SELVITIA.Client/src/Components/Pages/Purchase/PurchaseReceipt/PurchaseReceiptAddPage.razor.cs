/*
 * Builds a new purchase receipt: the user fills in a supplier and a warehouse, or picks a purchase
 * order that supplies both. Picking an order loads its detail rows into SelectedItems, keyed by
 * spec id, with dates and receive quantities prefilled, and copies the order's supplier, warehouse
 * and store onto Ticket. SelectProduct checks that Ticket is ready and then opens one of two
 * product overlays. Both overlays get the same Ticket, Setting and SelectedItems instances, so
 * changes made there show up on this page.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    /// <summary>
    /// 新建采购入库单页面
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/purchase/receipt/add")]
    public partial class PurchaseReceiptAddPage : BasePurchaseAddPage
    {
        /// <summary>
        /// 票据
        /// </summary>
        private PurchaseReceiptExtendVModel Ticket { get; set; } = new PurchaseReceiptExtendVModel();

        /// <summary>
        /// 已选项
        /// </summary>
        private Dictionary<long, Dictionary<string, object?>> SelectedItems = new Dictionary<long, Dictionary<string, object?>>();

        /// <summary>
        /// 填充供应商
        /// </summary>
        /// <returns></returns>
        private Task FillInSupplier(SupplierVModel? supplier)
        {
            // A null supplier resets the fields to 0 and empty, and SelectProduct treats a
            // supplierId of 0 as "no supplier".
            Ticket.supplierId = supplier?.id ?? 0;
            Ticket.supplierNo = supplier?.no ?? string.Empty;
            Ticket.supplierName = supplier?.name ?? string.Empty;
            Ticket.managerType = supplier?.managerType ?? string.Empty;
            return Task.CompletedTask;
        }

        /// <summary>
        /// 填充仓库
        /// </summary>
        /// <returns></returns>
        private Task FillInWarehouse(WarehouseVModel? warehouse)
        {
            // The store fields come from the warehouse, so choosing a warehouse also sets the
            // store the receipt belongs to.
            Ticket.warehouseId = warehouse?.id ?? 0;
            Ticket.warehouseNo = warehouse?.no ?? string.Empty;
            Ticket.warehouseName = warehouse?.name ?? string.Empty;
            Ticket.storeId = warehouse?.storeId ?? 0;
            Ticket.storeNo = warehouse?.storeNo ?? string.Empty;

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 数据改变
        /// </summary>
        /// <returns></returns>
        private async Task OnChangedItem(PurchaseOrderExtendVModel? order)
        {
            // A null order clears the order link and everything that was copied from it.
            if (order != null)
            {
                // The first delegate loads and prepares the order's detail rows, and the second
                // copies the order header onto Ticket.
                await Invoke(async () =>
                {
                    //查询采购订单
                    var orderDetails = ObjectCopyUtil.CopyFrom<List<PurchaseOrderDetailExtendVModel>, List<Dictionary<string, object>>>(await PurchaseOrderService.PurchaseOrderGetDetailExtend(order.id));

                    //填入生产日期和过期时间
                    foreach (var o in orderDetails)
                    {
                        // validDays is the shelf life in days, and a value of 0 or less means no
                        // expiry is tracked.
                        var validDays = o.GetValueOrDefault("validDays").ToDecimal();
                        if (validDays > 0)
                        {
                            // Dates count from today, so a row with validDays 30 picked on the 1st
                            // expires on the 31st. The (int) cast drops any fraction, so 30.5
                            // gives 30 days.
                            var now = DateTime.Today;
                            o["productionDate"] = now;
                            o["validDays"] = validDays;
                            o["expiryTime"] = now.AddDays((int)validDays);
                        }
                        else
                        {
                            // Rows without a shelf life get Consts.NullDate for both dates, not
                            // null.
                            o["productionDate"] = Consts.NullDate;
                            o["validDays"] = validDays;
                            o["expiryTime"] = Consts.NullDate;
                        }
                        // The received amounts start equal to the ordered and gift amounts, so
                        // receiving the full order needs no edits.
                        o["receiveQuantity"] = o.GetValueOrDefault("quantity");
                        o["giftReceiveQuantity"] = o.GetValueOrDefault("giftQuantity");
                    }
                    // Rows are keyed by spec id. If several detail rows share a spec id, only the
                    // first of them is kept.
                    SelectedItems = orderDetails.GroupBy(o => o.GetValueOrDefault("specId").ToLong()).ToDictionary(g => g.Key, g => g.FirstOrDefault()!);
                }, () =>
                {
                    Ticket.purchaseOrderId = order.id;
                    Ticket.purchaseOrderNo = order.no;
                    Ticket.supplierId = order.supplierId;
                    Ticket.supplierNo = order.supplierNo;
                    Ticket.supplierName = order.supplierName;
                    Ticket.managerType = order.managerType;
                    Ticket.warehouseId = order.warehouseId;
                    Ticket.warehouseNo = order.warehouseNo;
                    Ticket.warehouseName = order.warehouseName;
                    Ticket.storeId = order.storeId;
                    Ticket.storeNo = order.storeNo;

                    StateHasChanged();
                    return Task.CompletedTask;
                });
            }
            else
            {
                //清空已选项
                SelectedItems.Clear();
                // These are the same zero and empty defaults that SelectProduct's checks reject,
                // so after clearing, the user must choose again.
                Ticket.purchaseOrderId = 0;
                Ticket.purchaseOrderNo = string.Empty;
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

        /// <summary>
        /// 选择商品
        /// </summary>
        /// <returns></returns>
        private async Task SelectProduct()
        {
            await Invoke(() =>
            {
                // When the setting forbids changing receipt items, a purchase order is required.
                // Supplier and warehouse are always required, but an order already fills them in.
                ThrowMsgExIF(!Setting.CanModifyReceiptItem && Ticket.purchaseOrderId == 0, "当前设置要求按采购订单做采购入库");
                ThrowMsgExIF(Ticket.supplierId == 0, "请选择供应商");
                ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");
                return Task.CompletedTask;
            }, async () =>
            {
                // The product list opens when there is no order, or when the items may be changed.
                if (Ticket.purchaseOrderId == 0 || Setting.CanModifyReceiptItem)
                {
                    await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductListOverlayPage>(new Dictionary<string, object?> { { nameof(Ticket), Ticket }, { nameof(Setting), Setting }, { nameof(SelectedItems), SelectedItems } });
                }
                else
                {
                    // The cart overlay opens when an order is linked and its items may not be
                    // changed, so it works on the rows loaded from that order.
                    await OverlayCompService.ShowPopupAsync<PurchaseReceiptProductShopCartOverlayPage>(new Dictionary<string, object?> { { nameof(Ticket), Ticket }, { nameof(Setting), Setting }, { nameof(SelectedItems), SelectedItems } });
                }
            });
        }
    }
}
