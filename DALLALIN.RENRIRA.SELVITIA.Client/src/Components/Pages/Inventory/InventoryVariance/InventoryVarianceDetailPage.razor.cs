/*
 * Shows the variance detail lines of one inventory check, whose id comes from the route, and lets
 * the user select lines, give reasons and approve the variance. LoadData runs once at start: it
 * resets the request, loads product settings, the apply ticket, the totals and then the first page
 * of rows. Later queries reuse the shared RequestData, so paging, searching and scanning all
 * change that one object before calling Query. Rows are kept as string-keyed dictionaries in
 * Result and changed in place before each server call. A JavaScript module is given the ids of the
 * paging and search components.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryVariance
{
    /// <summary>
    /// 盘点单详情
    /// </summary>
    [ModuleAutoLoader(null, JSObjectReference = true)]
    [Layout(typeof(NormalLayout))]
    [Route("/inventory/variance/detail/{checkId:long}")]
    public partial class InventoryVarianceDetailPage : BasePage
    {
        private InventoryVarianceTotalVModel InventoryVarianceTotal { get; set; }
            = new InventoryVarianceTotalVModel();

        private InventoryVarianceDetailRequest RequestData { get; set; }
            = new InventoryVarianceDetailRequest();

        /// <summary>
        /// Starts with an empty list so FullSelectStatus and SelectAllOrNot can run before the
        /// first query returns. Rows are read and written through the keys "selectFlag", "id" and
        /// "reason".
        /// </summary>
        private Model.ViewModels.Api.PageData<Dictionary<string, object>> Result = new Model.ViewModels.Api.PageData<Dictionary<string, object>>()
        {
            list = new List<Dictionary<string, object>>()
        };

        /// <summary>
        /// Its id is sent by SelectAllOrNot, while the other service calls send CheckId.
        /// </summary>
        private InventoryCheckApplyVModel ApplyTicket = new InventoryCheckApplyVModel();

        //引用组件
        private PagingComp refPagingComp;
        /// <summary>
        /// Only their Id values are used, and they are passed to the JS module. Before the
        /// components render, an empty string is sent in place of each id.
        /// </summary>
        private SearchComp refSearchComp;

        [Inject]
        private InventoryVarianceService InventoryVarianceService { get; set; }

        [Inject]
        private InventoryApplyService InventoryApplyService { get; set; }

        [Inject]
        private ProductService ProductService { get; set; }

        private ProductSettingVModel ProductSetting { get; set; } = new ProductSettingVModel();

        #region 参数

        /// <summary>
        /// Filled from the {checkId:long} segment of the route.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public long CheckId { get; set; }

        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The result of Invoke is stored in IsLoadSuccess, and the later JS "update" call runs
            // only when it is true.
            IsLoadSuccess = await Invoke(async () =>
            {
                await LoadData();
            });

            // The JS call is handed to InvokeDelay with 100 as its delay argument.
            InvokeDelay(async () =>
            {
                if (IsLoadSuccess)
                {
                    //首次编辑时初始化js
                    await InvokeVoidAsync("update", refPagingComp?.Id ?? string.Empty, refSearchComp?.Id ?? string.Empty);
                }
            }, 100);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private async Task LoadData()
        {
            // This must run first so that RequestData holds checkId before Query reads it.
            // Query(false) skips the inner loading wrapper and the StateHasChanged call, because
            // the whole load already runs inside Invoke.
            InitRequestData();
            ProductSetting = await ProductService.ProductSetting();
            await LoadApply();
            await LoadTotal();
            await Query(false);
        }

        /// <summary>
        /// 初始化请求参数
        /// </summary>
        private void InitRequestData()
        {
            RequestData.Init();
            RequestData.checkId = CheckId;
        }

        /// <summary>
        /// 加载单据
        /// </summary>
        private async Task LoadApply()
        {
            ApplyTicket = await InventoryApplyService.InventoryApply(CheckId);
        }

        /// <summary>
        /// 加载统计
        /// </summary>
        private async Task LoadTotal()
        {
            InventoryVarianceTotal = await InventoryVarianceService.InventoryVarianceTotal(CheckId);
        }

        protected override Task InvokeInitAsync()
        {
            return InvokeVoidAsync("init", refPagingComp?.Id ?? string.Empty, refSearchComp?.Id ?? string.Empty);
        }

        protected override async Task JsModuleDispose()
        {
            await InvokeVoidAsync("dispose", refPagingComp?.Id ?? string.Empty);
        }

        /// <summary>
        /// Forwards a scroll position to the JS "onScroll" function together with the paging
        /// component id.
        /// </summary>
        public Task PagingScroll(object point)
        {
            return InvokeVoidAsync("onScroll", refPagingComp?.Id ?? string.Empty, point);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="step"></param>
        private async Task OnPaging(int step)
        {
            // A step of 1 or more moves forward, and 0 or a negative step goes back to page 1. For
            // example, at pageNumber 3 of pageCount 3 the user only sees a message and no query
            // runs. At page 2 of 3 with step 1, the request asks for page 3.
            if (step > 0)
            {
                //下一页
                if (Result.pageNumber == Result.pageCount)
                {
                    await ShowInfo("已经是最后一页");
                    return;
                }
                RequestData.pageNumber += step;
            }
            else
            {
                //跳首页
                RequestData.pageNumber = 1;
            }
            await Query();
        }

        /// <summary>
        /// 扫码
        /// </summary>
        private async Task ScanValueChanged(string value)
        {
            await Search(value);
            // The keyword is cleared after the query finishes, so later queries built from
            // RequestData, such as paging, no longer carry the scanned value.
            RequestData.keyword = string.Empty;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="value"></param>
        private async Task Search(string value)
        {
            // Init resets the request, and checkId is then restored, so each search starts from a
            // fresh request with only the keyword set.
            InitRequestData();
            RequestData.keyword = value;
            await Query();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private async Task Query(bool isInLoading = true)
        {
            if (!isInLoading)
            {
                var list = await InventoryVarianceService.InventoryVarianceDetail(RequestData);
                Result = RefreshPageData(Result, list, RequestData);
            }
            else
            {
                await InvokeInLoading(async () =>
                {
                    var list = await InventoryVarianceService.InventoryVarianceDetail(RequestData);
                    Result = RefreshPageData(Result, list, RequestData);
                    //刷新列表
                    StateHasChanged();
                });
            }
        }

        /// <summary>
        /// The local flag is set before the server call, so the row shows the new state even if the
        /// call fails. The row's id, reason and flag are sent together.
        /// </summary>
        private async Task SelectOrNot(Dictionary<string, object> item, int selectFlag)
        {
            await Invoke(async () =>
            {
                item["selectFlag"] = selectFlag;
                await InventoryVarianceService.InventoryVarianceSelectOrNot(
                    item["id"].ToLong(), item["reason"].ToStr(), selectFlag);
            });
        }

        /// <summary>
        /// Only the rows on the current page are updated locally, with true sent as 1 and false as
        /// 0.
        /// </summary>
        private async Task SelectAllOrNot(bool value)
        {
            Result.list.ForEach(o => o["selectFlag"] = value ? 1 : 0);
            await InvokeInLoading(async () =>
            {
                await InventoryVarianceService.InventoryVarianceSelectAllOrNot(
                    ApplyTicket.id, value ? 1 : 0);
            }, loadingMsg: "加载中...");
        }

        /// <summary>
        /// Saving a reason reuses the select call and sends the row's current selectFlag, so the
        /// selection does not change.
        /// </summary>
        private async Task FillInReason(Dictionary<string, object> item, string reason)
        {
            item["reason"] = reason;
            await SelectOrNot(item, item["selectFlag"].ToInt());
        }

        /// <summary>
        /// 全选状态
        /// </summary>
        private bool FullSelectStatus()
        {
            // Returns true when no row has selectFlag 0. An empty list also returns true.
            return !Result.list.Exists(x => x["selectFlag"].ToInt() == 0);
        }

        private async Task Audit()
        {
            // The variance audit runs only after the confirmation question is accepted. On
            // success, the page shows a message and navigates back.
            await InvokeInLoading(async () =>
            {
                await InventoryVarianceService.InventoryVarianceAudit(CheckId);
            }, async () =>
            {
                await ShowInfo("审核成功");
                await GoBack();
            }, "是否确定审核差异？", loadingMsg: "加载中...");
        }
    }
}
