/*
 * Sets up a paged selection overlay for picking an inventory apply record by its check batch
 * number. Initialization fills base-class settings: title, placeholder, list classes, item
 * template, row equality and the two query callbacks. It also narrows the shared RequestData to
 * the past year and to statuses 0 and 1. The base overlay calls OnSearch with a keyword (back to
 * page 1) or OnPaging with a step, and both send the same request to InventoryApplyService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

/// <summary>
/// 选择—盘点批号（盘点申请.申请单）
/// </summary>
public class SelectInventoryApplyOverlayPage : SelectForPagingOverlayPage<Dictionary<string, object>>
{
    [Inject]
    private InventoryApplyService InventoryApplyService { get; set; }

    private InventoryListRequest RequestData { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        // All settings and filters below are assigned before base initialization runs.
        this.Title = "选择盘点批号";
        Placeholder = "盘点批号";
        OnQueryData = OnSearch;
        OnListPaging = OnPaging;
        ListClass = "b-select-order-list";
        ListItemClass = "b-order-item b-order-item--select";
        IsEquals = OnIsEquals;
        ItemTemplate = RenderHelper.GetListItemFragment<SelectInventoryApplyItemComp, Dictionary<string, object>?>();

        // MES要求：3）盘点批号-选择列表：可查询日期范围为一年内
        RequestData.startTime = DateTime.Today.AddDays(-365).Date;
        // The range runs from midnight 365 days ago to one second before tomorrow's midnight, so
        // all of today is included.
        RequestData.endTime = DateTime.Today.Date.AddDays(1).AddSeconds(-1);

        // MES要求：3盘点批号-选择列表：只显示待处理和已审核的记录
        RequestData.statuses.AddRange([0, 1]);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 判断两条记录是否相等
    /// </summary>
    private bool OnIsEquals(Dictionary<string, object>? x, Dictionary<string, object>? y)
    {
        // Rows match by "id" converted to long. Two null rows, or two rows without an id, compare
        // as equal.
        var xId = x?.GetValueOrDefault("id")?.ToLong();
        var yId = y?.GetValueOrDefault("id")?.ToLong();
        return xId == yId;
    }

    /// <summary>
    /// 翻页
    /// </summary>
    private async Task<PageData<Dictionary<string, object>>> OnPaging(int step)
    {
        // Paging reuses the same request, so the keyword, date range and statuses of the last
        // search stay in effect.
        RequestData.pageNumber += step;
        return await InventoryApplyService.InventoryApplyLists(RequestData);
    }

    /// <summary>
    /// 查询
    /// </summary>
    private async Task<PageData<Dictionary<string, object>>> OnSearch(string keyword)
    {
        RequestData.checkNo = keyword;
        RequestData.pageNumber = 1;
        return await InventoryApplyService.InventoryApplyLists(RequestData);
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Outputs only the Content provided by the base overlay.
        builder.AddContent(0, Content);
    }
}
