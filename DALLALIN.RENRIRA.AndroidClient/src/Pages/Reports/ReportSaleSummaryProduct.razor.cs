/*
 * Shows sales totals per product, one page at a time, with a total row. OnInitializedAsync loads
 * the category, brand and supplier choices and starts on the first category node. GoPage sends the
 * dates, the category key, the filtered brand and supplier, and the trimmed code and name text
 * with SaleSummaryType.Product to BusinessDataService.SaleSummary. It then unpacks the rows, total
 * and page count. SetDates and Search restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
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
    public partial class ReportSaleSummaryProduct : BaseComponent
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
        /// <summary>
        /// Set to the first tree node at start; its Key becomes CategoryId.
        /// </summary>
        private TreeData category;
        /// <summary>
        /// These text filters start null, not as empty strings.
        /// </summary>
        private string barCode;
        private string subNo;
        private string productName;
        /// <summary>
        /// Selected values; both pass through Filter before the query.
        /// </summary>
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

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            category = productCategory[0].Value;
            productBrands = BusinessDataService.GetBrands();
            supplier = BusinessDataService.GetSuppliers();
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
        /// 按商品（规格）查一页销售汇总与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Text filters are trimmed and stay null when unset; a null category gives a null
            // CategoryId.
            var param = new SaleReportParam { BeginTime = beginTime, EndTime = endTime, CategoryId = category?.Key, BrandId = BusinessDataService.Filter(brandId), SupplierId = BusinessDataService.Filter(supplierId),
                BarCode = barCode?.Trim(), SubNo = subNo?.Trim(), ProductName = productName?.Trim() };
            (listData, summaryData, pageCount) = await Invoke(() => BusinessDataService.SaleSummary<ReportSaleSummaryProductData>(param, SaleSummaryType.Product, pageIndex, pageSize));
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
