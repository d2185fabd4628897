/*
 * Shows sales totals per store, one page at a time. GoPage sends only the date range with
 * SaleSummaryType.Store to BusinessDataService.SaleSummary. It keeps the rows and the page count
 * and discards the total that also comes back. SetDates and Search restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportSaleSummaryStore : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both bounds are today's local midnight, taken once when the component is built.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Starts empty rather than null. Paging counters start at 0.
        /// </summary>
        private List<ReportSaleSummaryStoreData> listData = new List<ReportSaleSummaryStoreData>();

        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;
        /// <summary>
        /// Read once at start from HasPurPriceAuth.
        /// </summary>
        private bool isPriceAuth;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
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
        /// 按门店查一页销售汇总与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // No filter beyond the dates is sent.
            var param = new SaleReportParam { BeginTime = beginTime, EndTime = endTime };
            (listData, _, pageCount) = await Invoke(() => BusinessDataService.SaleSummary<ReportSaleSummaryStoreData>(param, SaleSummaryType.Store, pageIndex, pageSize));
            // Null rows become an empty list; no total is kept for this report.
            listData ??= new();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
