/*
 * Batch-number picker built on the single-select overlay and scoped to one warehouse and one
 * product spec. During initialisation it fills a BatchProductQueryRequest field with those ids,
 * then reuses that field for every keyword search sent to InventoryCheckService. Items match by
 * batchNo, and the list gets its own batch-no CSS classes. Rendering wraps the base content in a
 * deep-selector div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class SelectBatchNoOverlayPage : Comps.SelectOverlay.SelectOverlayPage<ProductBatchStockVModel>
{
    [Inject]
    InventoryCheckService InventoryCheckService { get; set; }

    /// <summary>
    /// 仓库Id
    /// </summary>
    [Parameter]
    public long WarehouseId { get; set; }

    /// <summary>
    /// 规格Id
    /// </summary>
    [Parameter]
    public long SpecId { get; set; }

    BatchProductQueryRequest Request = new BatchProductQueryRequest();

    public SelectBatchNoOverlayPage()
        :base()
    {
        Title = "选择批次";
        Placeholder = "请输入批次号";
        OnQueryData = QueryData;
        IsEquals = (x,y) => x?.batchNo == y?.batchNo;
        ListClass = "batch-no-list";
        ListItemClass = "batch-no-list__item";
        ListItemActiveClass = "batch-no-list__item--active";
    }

    protected override async Task OnInitializedAsync()
    {
        // These values are set before base.OnInitializedAsync, so any query the base issues during
        // its own initialisation already carries the warehouse, spec and isZero values.
        Request.warehouseId = WarehouseId;
        Request.specId = SpecId;
        Request.isZero = 1;

        await base.OnInitializedAsync();
    }

    private async Task<List<ProductBatchStockVModel>> QueryData(string keyword)
    {
        // Only keyword changes between searches; warehouseId, specId and isZero stay as set during
        // initialisation.
        var request = Request;
        request.keyword = keyword;

        var ret = await InventoryCheckService.GetBatchProductList(request);

        return ret.list;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "deep-selector");
        __builder.AddAttribute(2, "b-5c2n0fdsh4");
        __builder.AddContent(3, Content);
        __builder.CloseElement();
    }
}
