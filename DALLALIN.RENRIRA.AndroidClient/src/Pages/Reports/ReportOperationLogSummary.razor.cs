/*
 * Shows operation-log summaries one page at a time for a date range, narrowed by worker, module
 * and action. OnInitializedAsync fills the three dropdown lists and the page size, then runs the
 * first search. SetDates and Search both restart at page 1 through GoPage. GoPage asks
 * BusinessDataService.OperationLog for one page and takes the rows and the page count from the
 * tuple it returns.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportOperationLogSummary : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both dates are set once, to local midnight of the day the component is created. The
        /// default range is therefore a single date, and it does not move forward if the page stays
        /// open past midnight.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Dropdown sources, filled once in OnInitializedAsync.
        /// </summary>
        private IList<SelectedItem> allFuncs;
        private IList<SelectedItem> allModules;
        private IList<SelectedItem> allWorkers;
        /// <summary>
        /// The selected values are passed to OperationLog as they are, without a Filter step.
        /// </summary>
        private string action;
        private string worker;
        private string module;
        private List<ReportOperationLogSummaryData> listData = new List<ReportOperationLogSummaryData>();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            allWorkers = await BusinessDataService.GetWorkers("全部操作员");
            allModules = BusinessDataService.GetLogModules();
            allFuncs = BusinessDataService.GetLogActions();
            // Set before Search, since GoPage passes it as the page size.
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        /// <summary>
        /// Both dates are set before the search, so the query sees the new range as a whole.
        /// </summary>
        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        /// <summary>
        /// Each new filter or range goes through here, so results restart at page 1.
        /// </summary>
        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页本机的操作日志（按操作员、模块与操作汇总）
        /// </summary>
        private async Task GoPage(int index)
        {
            // Stored before the call because the lambda reads the field.
            pageIndex = index;
            isLoading = true;
            (listData, pageCount) = await Invoke(() => BusinessDataService.OperationLog<ReportOperationLogSummaryData>(beginTime, endTime, worker, module, action, true, pageIndex, pageSize));
            // Null rows become an empty list so the table has something to bind; the page count is
            // kept as returned.
            listData ??= new List<ReportOperationLogSummaryData>();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
