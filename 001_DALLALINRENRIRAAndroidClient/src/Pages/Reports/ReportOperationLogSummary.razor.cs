using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportOperationLogSummary : BaseComponent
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
        private IList<SelectedItem> allFuncs;
        private IList<SelectedItem> allModules;
        private IList<SelectedItem> allWorkers;
        private string action;
        private string worker;
        private string module;
        private List<ReportOperationLogSummaryData> listData = new List<ReportOperationLogSummaryData>();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;


    }
}
