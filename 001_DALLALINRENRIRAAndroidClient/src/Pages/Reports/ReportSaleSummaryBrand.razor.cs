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
    public class ReportSaleSummaryBrand : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both dates start at today's local midnight, taken once when the component is created.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private List<SelectedItem> productBrands;
        private string brandId;
        private List<ReportSaleSummaryBrandData> listData = new List<ReportSaleSummaryBrandData>();
        /// <summary>
        /// Starts as a blank instance, so a total row exists before any data arrives.
        /// </summary>
        private ReportSaleSummaryBrandData summaryData = new ReportSaleSummaryBrandData();
        private bool isPriceAuth;
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

    }
}
