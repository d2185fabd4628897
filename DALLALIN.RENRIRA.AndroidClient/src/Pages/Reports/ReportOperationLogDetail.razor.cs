using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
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
    /// 日志明细记录
    /// </summary>
    public partial class ReportOperationLogDetail : BaseComponent
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime endTime { get; set; } = DateTime.Now;
        /// <summary>
        ///操作列表   
        /// </summary>
        private IList<SelectedItem> allFuncs { get; set; } = null;
        /// <summary>
        /// 模块
        /// </summary>
        private IList<SelectedItem> allModules { get; set; } = null;
        /// <summary>
        /// 操作员
        /// </summary>
        private IList<SelectedItem> allWorkers { get; set; } = null;
        /// <summary>
        /// 操作
        /// </summary>
        private string action { get; set; } = "0";
        /// <summary>
        /// 操作员
        /// </summary>
        private string worker { get; set; } = "0";
        /// <summary>
        /// 模块
        /// </summary>
        private string module { get; set; } = "0";
        /// <summary>
        /// 列表数据
        /// </summary>
        private List<ReportOperationLogSummaryDetail> listData { get; set; } = null;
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

        #region
        /// <summary>
        /// 业务数据服务类
        /// </summary>
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // After the base initialization the option lists fill and the first page loads. The action, worker and module filters
            // all start at "0", and their option lists start null until filled. listData is null
            // until loaded, and paging starts at page 1 with 20 rows per page. beginTime and
            // endTime are separate DateTime.Now reads and may differ by a few ticks.
            await base.OnInitializedAsync();
            allWorkers = await BusinessDataService.GetWorkers("全部操作员");
            allModules = BusinessDataService.GetLogModules();
            allFuncs = BusinessDataService.GetLogActions();
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页本机的操作日志（明细，新的在前）
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            (listData, pageCount) = await Invoke(() => BusinessDataService.OperationLog<ReportOperationLogSummaryDetail>(beginTime, endTime, worker, module, action, false, pageIndex, pageSize));
            listData ??= new List<ReportOperationLogSummaryDetail>();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
		#endregion
	}
}
