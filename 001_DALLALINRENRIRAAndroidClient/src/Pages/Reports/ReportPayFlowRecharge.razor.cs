using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportPayFlowRecharge : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Start and end both default to today's date at midnight, read once when the component is
        /// built.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private IList<SelectedItem> cashiers;
        private IList<SelectedItem> saleMans;
        private IList<SelectedItem> payTypes;
        private string cashier;
        private string saleMan;
        private string tradeNo;
        private string memberInfo;
        private string payType;
        /// <summary>
        /// The list starts empty and the summary starts as a blank instance, so neither is null
        /// before the first assignment.
        /// </summary>
        private List<ReportPayFlowRechargeData> listData = new List<ReportPayFlowRechargeData>();
        private ReportPayFlowRechargeSummaryData summaryData = new ReportPayFlowRechargeSummaryData();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

    }
}
