using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System.Data;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    [Route("/report-productsale")]
    public partial class ReportProductSale : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Date-only defaults, read once when the page is built, so start and end are the same day.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private List<TreeViewItem<TreeData>> productCategory;
        private IList<SelectedItem> cashiers;
        private IList<SelectedItem> saleMans;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> supplier;
        private TreeData category;
        private string barCode;
        private string subNo;
        private string productName;
        private string tradeNo;
        private string memberInfo;
        private string brandId;
        private string supplierId;
        private string cashier;
        private string saleMan;
        /// <summary>
        /// This is an enum field. It therefore defaults to the enum's zero value, not to an empty
        /// selection.
        /// </summary>
        private PromotionType promotionType;
        private string saleType;

        private DataTableDynamicContext PageDynamicContext { get; set; }
        private int pageIndex;
        private int pageSize;
        private int pageCount;
        /// <summary>
        /// Null until a result table is assigned. The dynamic context property above is also unset
        /// until then.
        /// </summary>
        private DataTable dataTable;
        private SaleProductSaleSummaryData summary = new SaleProductSaleSummaryData();
        private bool isLoading;
    }
}
