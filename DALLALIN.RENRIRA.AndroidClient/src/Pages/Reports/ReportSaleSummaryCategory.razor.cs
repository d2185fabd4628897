/*
 * Shows sales totals grouped by category, one page at a time, with a total row. OnInitializedAsync
 * starts on the first node of the category tree. GoPage sends the dates, the category key and
 * SaleSummaryType.Category to BusinessDataService.SaleSummary. It then unpacks the rows, total and
 * page count. SetDates and Search restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportSaleSummaryCategory : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// Both bounds default to the same date, today's local midnight at construction time.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;

        /// <summary>
        /// Filled once; its first node supplies the starting category.
        /// </summary>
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
        /// <summary>
        /// Read once at start from HasPurPriceAuth.
        /// </summary>
        private bool isPriceAuth;
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            category = productCategory[0].Value;
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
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
        /// 按类别查一页销售汇总与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // CategoryId is null when category is null.
            var param = new SaleReportParam { BeginTime = beginTime, EndTime = endTime, CategoryId = category?.Key };
            (listData, summaryData, pageCount) = await Invoke(() => BusinessDataService.SaleSummary<ReportSaleSummaryCategoryData>(param, SaleSummaryType.Category, pageIndex, pageSize));
            // Null rows or a null total become empty instances before the page is redrawn.
            listData ??= new();
            summaryData ??= new();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
