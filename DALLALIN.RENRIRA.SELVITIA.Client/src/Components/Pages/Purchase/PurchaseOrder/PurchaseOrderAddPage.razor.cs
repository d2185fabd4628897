/*
 * Builds a new purchase order. The supplier and warehouse handlers copy the chosen record's ids,
 * numbers and names into the single Ticket object. Product selection opens a popup that gets that
 * same Ticket together with Setting. Products can be picked only after a supplier and a warehouse
 * are both set, because a zero id on Ticket counts as not chosen.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;

[Route("/purchase/order/add")]
[Layout(typeof(NormalLayout))]
public partial class PurchaseOrderAddPage : BasePurchaseAddPage
{
    /// <summary>
    /// Holds the order header this page edits. The fill handlers write into it, and SelectProduct
    /// passes it to the product popup.
    /// </summary>
    private PurchaseOrderExtendVModel Ticket { get; set; } = new PurchaseOrderExtendVModel();

    /// <summary>
    /// 填充供应商
    /// </summary>
    /// <param name="supplier"></param>
    /// <returns></returns>
    private Task FillInSupplier(SupplierVModel supplier)
    {
        Ticket.supplierId = supplier.id;
        Ticket.supplierNo = supplier.no;
        Ticket.supplierName = supplier.name;
        return Task.CompletedTask;
    }


    /// <summary>
    /// 填充仓库
    /// </summary>
    /// <param name="warehouse"></param>
    /// <returns></returns>
    private Task FillInWarehouse(WarehouseVModel warehouse)
    {
        Ticket.warehouseId = warehouse.id;
        Ticket.warehouseNo = warehouse.no;
        Ticket.warehouseName = warehouse.name;

        // The store fields come from the chosen warehouse, so picking another warehouse also
        // changes the store.
        Ticket.storeId = warehouse.storeId;
        Ticket.storeNo = warehouse.storeNo;

        // Each warehouse pick overwrites the delivery address with that warehouse's address.
        Ticket.deliveryAddress = warehouse.address;
        StateHasChanged();
        return Task.CompletedTask;
    }

    private async Task SelectProduct()
    {
        await Invoke(
            () =>
            {
                ThrowMsgExIF(Ticket.supplierId == 0, "请选择供应商");
                ThrowMsgExIF(Ticket.warehouseId == 0, "请选择仓库");
                return Task.CompletedTask;
            },
            async () =>
            {
                await OverlayCompService.ShowPopupAsync<PurchaseOrderProductListOverlayPage>(
                    new Dictionary<string, object>() { { nameof(Ticket), Ticket }, { nameof(Setting), Setting } });
            }
        );
    }
}
