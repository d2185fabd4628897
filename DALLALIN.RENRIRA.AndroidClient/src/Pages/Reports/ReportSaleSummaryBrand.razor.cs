/*
 * Shows sales totals grouped by brand, one page at a time, with a total row. GoPage passes the
 * dates, the brand filter and SaleSummaryType.Brand to BusinessDataService.SaleSummary. It then
 * unpacks the returned rows, total and page count. SetDates and Search restart at page 1.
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
    public partial class ReportSaleSummaryBrand : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both dates start at today's local midnight, taken once when the component is created.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Brand choices, filled once; brandId holds the selected value, which passes through
        /// Filter.
        /// </summary>
        private List<SelectedItem> productBrands;
        private string brandId;
        private List<ReportSaleSummaryBrandData> listData = new List<ReportSaleSummaryBrandData>();
        /// <summary>
        /// Starts as a blank instance, so a total row exists before any data arrives.
        /// </summary>
        private ReportSaleSummaryBrandData summaryData = new ReportSaleSummaryBrandData();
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
            productBrands = BusinessDataService.GetBrands();
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            // Set before Search, since GoPage passes it as the page size.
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
        /// 按品牌查一页销售汇总与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Only the dates and the brand are sent.
            var param = new SaleReportParam { BeginTime = beginTime, EndTime = endTime, BrandId = BusinessDataService.Filter(brandId) };
            (listData, summaryData, pageCount) = await Invoke(() => BusinessDataService.SaleSummary<ReportSaleSummaryBrandData>(param, SaleSummaryType.Brand, pageIndex, pageSize));
            // Null rows or a null total become empty instances, so the table and the total row can
            // bind.
            listData ??= new();
            summaryData ??= new();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
