/*
 * Shows sales totals per supplier, one page at a time, with a total row. GoPage sends the dates,
 * the filtered supplier and SaleSummaryType.Supplier to BusinessDataService.SaleSummary. It then
 * unpacks the rows, total and page count. SetDates and Search restart at page 1.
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
    public partial class ReportSaleSummarySupplier : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// Both dates default to today's midnight and do not roll over while the page stays open.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;

        /// <summary>
        /// Holds the selected supplier value; GoPage passes it through Filter.
        /// </summary>
        string supplierId;
        List<SelectedItem> supplier;
        private List<ReportSaleSummarySupplierData> listData = new List<ReportSaleSummarySupplierData>();
        /// <summary>
        /// Starts as a blank instance, not null.
        /// </summary>
        private ReportSaleSummarySupplierData summaryData = new ReportSaleSummarySupplierData();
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
            supplier = BusinessDataService.GetSuppliers();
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
        /// 按供应商查一页销售汇总与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Only the dates and the supplier are sent.
            var param = new SaleReportParam { BeginTime = beginTime, EndTime = endTime, SupplierId = BusinessDataService.Filter(supplierId) };
            (listData, summaryData, pageCount) = await Invoke(() => BusinessDataService.SaleSummary<ReportSaleSummarySupplierData>(param, SaleSummaryType.Supplier, pageIndex, pageSize));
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
