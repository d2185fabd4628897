using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    /// <summary>
    /// 寄存联通自提
    /// </summary>
    [Route("/report-deposit-crosspick")]
    public partial class ReportDepositCrossStorePick : BasePage
    {
        #region 列表
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime endTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 寄存门店
        /// </summary>
        private List<SelectedItem> depositStores { get; set; } = null;
        /// <summary>
        /// 取货门店
        /// </summary>
        private List<SelectedItem> takeStores { get; set; } = null;
        /// <summary>
        /// 寄存门店
        /// </summary>
        private string depositStoreId { get; set; } = null;
        /// <summary>
        /// 取货门店
        /// </summary>
        private string takeStoreId { get; set; } = null;
        /// <summary>
        /// 寄存联系人
        /// </summary>
        private string mobile { get; set; } = null;
        /// <summary>
        /// 取货单号
        /// </summary>
        private string takeNo { get; set; } = "";
        /// <summary>
        /// 分页数量
        /// </summary>
        private int pageCount { get; set; } = 0;
        /// <summary>
        /// 分页索引
        /// </summary>
        private int pageIndex { get; set; } = 1;
        /// <summary>
        /// 每页大小
        /// </summary>
        private int pageSize { get; set; } = 20;
        /// <summary>
        /// 是否正在加载数据
        /// </summary>
        private bool isLoading { get; set; } = false;
        /// <summary>
        /// 列表数据
        /// </summary>
        private List<CrossPickList> listData { get; set; } = null;
        #endregion

        #region 加载器
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // After the base initialization the store lists and the first page load. depositStoreId, takeStoreId and mobile
            // start null while takeNo starts empty, so the null and empty cases must be treated
            // alike when these are used as filters. Paging starts at page 1 with 20 rows per page.
            await base.OnInitializedAsync();
            depositStores = await BusinessDataService.GetStores();
            takeStores = await BusinessDataService.GetStores();
            await Search();
        }
        #endregion

        #region 查询
        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var result = await Invoke(() => new DepositOrderApi().CrossPickRptQuery(new CrossPickParam
            {
                DStoreId = depositStoreId,
                PStoreId = takeStoreId,
                Mobile = mobile,
                TradeNo = takeNo,
                StartTime = beginTime.ToString("yyyy-MM-dd 00:00:00"),
                EndTime = endTime.ToString("yyyy-MM-dd 23:59:59"),
                PageNumber = pageIndex.ToString(),
                PageSize = pageSize.ToString()
            }));
            listData = result?.ListData ?? new();
            pageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 业务数据服务类
        /// </summary>
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        #endregion
    }
}
