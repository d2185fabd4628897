/*
 * Shows a paged overlay for choosing a purchase order, limited to the supplier and warehouse
 * passed in. The constructor hands the search, paging and equality handlers to the base overlay.
 * The search and paging handlers share RequestData, so the filters set at initialization apply to
 * both.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt;

public partial class SelectPurchaseOrderOverlayPage: SelectForPagingOverlayPage<PurchaseOrderExtendVModel>
{
    [Inject]
    PurchaseOrderService PurchaseOrderService { get; set; }

    /// <summary>
    /// 供应商id
    /// </summary>
    [Parameter]
    public long SupplierId { get; set; }

    /// <summary>
    /// 采购仓库Id
    /// </summary>
    [Parameter]
    public long WarehouseId { get; set; }

    private PurchaseTicketQueryRequest RequestData { get; set; } = new PurchaseTicketQueryRequest();

    public SelectPurchaseOrderOverlayPage()
    {
        Title = "选择采购订单";
        IsEquals = OnIsEquals;
        Placeholder = "采购订单";
        OnQueryData = OnSearch;
        OnListPaging = OnPaging;
        ListClass = "b-select-order-list";
        ListItemClass = "b-order-item b-order-item--select";
    }

    protected override Task OnInitializedAsync()
    {
        var today = DateTime.Today;
        // The window covers the last 365 days. Start is midnight 365 days before today, and end is
        // today at 23:59:59, one second before tomorrow begins.
        RequestData.startTime = today.AddDays(-365).Date;
        RequestData.endTime = today.Date.AddDays(1).AddSeconds(-1);
        // Parameters are assigned before initialization runs, so they are copied here and not in
        // the constructor.
        RequestData.supplierId = SupplierId;
        RequestData.warehouseId = WarehouseId;
        return base.OnInitializedAsync();
    }

    private bool OnIsEquals(PurchaseOrderExtendVModel x, PurchaseOrderExtendVModel y)
    {
        // Orders match by id, and two nulls count as equal.
        return x?.id == y?.id;
    }

    private async Task<PageData<PurchaseOrderExtendVModel>> OnPaging(int step)
    {
        // Step moves relative to the current page: from page 2, a step of 1 asks for page 3.
        RequestData.pageNumber += step;
        return await PurchaseOrderService.PurchaseOrderListReference(RequestData);
    }

    private async Task<PageData<PurchaseOrderExtendVModel>> OnSearch(string keyword)
    {
        RequestData.ticketNo = keyword;
        // A new keyword always restarts the results at page 1.
        RequestData.pageNumber = 1;
        return await PurchaseOrderService.PurchaseOrderListReference(RequestData);
    }
}

public partial class SelectPurchaseOrderItemComp : ListItemComp<PurchaseOrderExtendVModel>
{

}
