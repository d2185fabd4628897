using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class ReportSaleSummaryProduct : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Start and end default to today's date at midnight, read once at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;

        private List<TreeViewItem<TreeData>> productCategory;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> supplier;
        private TreeData category;
        /// <summary>
        /// These text filters start null, not as empty strings.
        /// </summary>
        private string barCode;
        private string subNo;
        private string productName;
        private string brandId;
        private string supplierId;
        private List<ReportSaleSummaryProductData> listData = new List<ReportSaleSummaryProductData>();
        /// <summary>
        /// Starts as a blank instance, and the row list above starts empty.
        /// </summary>
        private ReportSaleSummaryProductData summaryData = new ReportSaleSummaryProductData();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

    }
}
