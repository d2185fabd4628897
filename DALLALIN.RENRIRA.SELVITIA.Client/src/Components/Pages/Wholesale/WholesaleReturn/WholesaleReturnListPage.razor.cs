/*
 * Shows a paged list of wholesale return records for the route /wholesale/return/list. Searching
 * resets the page number to 1 and paging shifts it by a step, and both then run QueryData, which
 * fetches through WholesaleReturnService under a loading wrapper and refreshes Result. The filter
 * popup edits a copy of RequestData and hands it back through RequestDataChanged. Clicking a row
 * opens that record's detail page by its id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

/// <summary>
/// 批发退货列表页
/// </summary>
[Microsoft.AspNetCore.Components.Route("/wholesale/return/list")]
[Microsoft.AspNetCore.Components.Layout(typeof(NormalLayout))]
public partial class WholesaleReturnListPage : BasePage
{
    #region 字段属性

    /// <summary>
    /// 批发退货业务
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private WholesaleReturnService WholesaleReturnService { get; set; }

    /// <summary>
    /// 搜索请求
    /// </summary>
    private WholesaleReturnQueryRequest RequestData { get; set; } = new();

    /// <summary>
    /// 搜索结果
    /// </summary>
    private PageData<Dictionary<string, object>> Result { get; set; } = new();

    #endregion

    #region 页面加载

    /// <summary>
    /// Only the base page initialization runs here.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    #endregion

    #region 业务方法

    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="step"></param>
    private async Task OnPaging(int step)
    {
        // The step is added as given, so from page 3 a step of 1 gives page 4 and a step of -1
        // gives page 2.
        this.RequestData.pageNumber += step;
        await this.QueryData();
    }

    /// <summary>
    /// 搜索
    /// </summary>
    private async Task OnSearch()
    {
        // A new search always starts from the first page, so an earlier page offset does not carry
        // over to changed filters.
        this.RequestData.pageNumber = 1;
        await this.QueryData();
    }

    /// <summary>
    /// 查询
    /// </summary>
    private async Task QueryData()
    {
        await this.InvokeInLoading(async () =>
        {
            var data = await this.WholesaleReturnService.WholesaleReturnList(this.RequestData);
            this.Result = this.RefreshPageData(this.Result, data, this.RequestData);
            // Re-renders so the list shows the refreshed Result.
            this.StateHasChanged();
        });
    }

    /// <summary>
    /// 点击列表项
    /// </summary>
    /// <param name="item"></param>
    private async Task OnChangedItem(Dictionary<string, object> item)
    {
        // The row's "id" value is converted to a long, so an id of 42 navigates to
        // wholesale/return/detail/42.
        await this.NavigateTo($"wholesale/return/detail/{item.GetValueOrDefault("id").ToLong()}");
    }

    /// <summary>
    /// 显示筛选弹窗
    /// </summary>
    private async Task ShowFilterPopup()
    {
        // The popup works on a deep copy, so its edits leave the page's RequestData unchanged
        // until RequestDataChanged replaces it.
        await this.OverlayCompService.ShowPopupAsync<WholesaleReturnFilterPopup>(new Dictionary<string, object>
        {
            [nameof(WholesaleReturnFilterPopup.RequestData)] = this.RequestData.DeepCloneByEmit(),
            [nameof(WholesaleReturnFilterPopup.RequestDataChanged)] = EventCallback.Factory.Create<WholesaleReturnQueryRequest>(this, r =>
            {
                // The search callback below ignores its argument, so the popup's edits reach the
                // query only through this assignment.
                this.RequestData = r;
            }),
            [nameof(WholesaleReturnFilterPopup.OnSearch)] = new Func<WholesaleReturnQueryRequest, Task>(r => this.OnSearch())
        });
    }

    #endregion
}
