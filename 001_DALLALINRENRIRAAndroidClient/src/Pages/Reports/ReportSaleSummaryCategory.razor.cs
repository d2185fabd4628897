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
    public class ReportSaleSummaryCategory : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// Both bounds default to the same date, today's local midnight at construction time.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;

        private List<TreeViewItem<TreeData>> productCategory;
        /// <summary>
        /// Null at start, before any category is picked.
        /// </summary>
        private TreeData category;
        private List<ReportSaleSummaryCategoryData> listData = new List<ReportSaleSummaryCategoryData>();
        /// <summary>
        /// Starts as a blank instance instead of null.
        /// </summary>
        private ReportSaleSummaryCategoryData summaryData = new ReportSaleSummaryCategoryData();
        private bool isPriceAuth;
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

    }
}
