using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportSaleSummarySupplier : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// Both dates default to today's midnight and do not roll over while the page stays open.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;

        string supplierId;
        List<SelectedItem> supplier;
        private List<ReportSaleSummarySupplierData> listData = new List<ReportSaleSummarySupplierData>();
        /// <summary>
        /// Starts as a blank instance, not null.
        /// </summary>
        private ReportSaleSummarySupplierData summaryData = new ReportSaleSummarySupplierData();
        private bool isPriceAuth;
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

    }
}
