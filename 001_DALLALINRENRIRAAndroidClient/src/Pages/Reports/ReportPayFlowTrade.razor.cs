using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportPayFlowTrade : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both bounds default to today's date at midnight and are taken once, at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private IList<SelectedItem> cashiers;
        private IList<SelectedItem> saleMans;
        private IList<SelectedItem> payTypes;
        private IList<SelectedItem> tradeWays;
        private string cashier;
        private string saleMan;
        private string tradeNo;
        private string memberInfo;
        private string tradeWay;
        private string payType;
        private List<ReportPayFlowTradeData> listData = new List<ReportPayFlowTradeData>();
        /// <summary>
        /// Starts as a blank instance rather than null, as the row list above starts empty.
        /// </summary>
        private ReportPayFlowTradeSummaryData summaryData = new ReportPayFlowTradeSummaryData();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;


    }
}
