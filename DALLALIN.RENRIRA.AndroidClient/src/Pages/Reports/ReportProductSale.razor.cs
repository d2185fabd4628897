/*
 * Lists sold order items one page at a time, with a summary over every matching item. GoPage
 * builds a SaleReportParam from the dates and from the product, staff, member, promotion and
 * sale-type filters. Within one Invoke it then fetches the summary, the item count and the page.
 * The page is copied into a new DataTable whose string columns follow the Columns table, and it is
 * shown through a DataTableDynamicContext built on that table. SetDates and Search restart at page
 * 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using System.Threading.Tasks;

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
        /// <summary>
        /// The first node's Value is taken as the starting category, so the tree must have at least
        /// one node.
        /// </summary>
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
        /// <summary>
        /// These hold selected item values and pass through Filter before the query.
        /// </summary>
        private string brandId;
        private string supplierId;
        private string cashier;
        private string saleMan;
        /// <summary>
        /// This is an enum field. It therefore defaults to the enum's zero value, not to an empty
        /// selection.
        /// </summary>
        private PromotionType promotionType;
        /// <summary>
        /// Passed to the query as held; "" is the SaleTypes entry that applies no filter.
        /// </summary>
        private string saleType;

        /// <summary>
        /// Rebuilt from the new table on every page load.
        /// </summary>
        private DataTableDynamicContext PageDynamicContext { get; set; }
        private int pageIndex;
        private int pageSize;
        private int pageCount;
        /// <summary>
        /// Null until a result table is assigned. The dynamic context property above is also unset
        /// until then.
        /// </summary>
        private DataTable dataTable;
        /// <summary>
        /// Replaced by the first summary row, or by a blank instance when none comes back.
        /// </summary>
        private SaleProductSaleSummaryData summary = new SaleProductSaleSummaryData();
        private bool isLoading;

        /// <summary>
        /// 优惠类型（NONE 为全部）
        /// </summary>
        private static readonly List<SelectedItem> PromotionTypes = Enum.GetValues<PromotionType>()
            .Select(x => new SelectedItem(x.ToString(), x == PromotionType.NONE ? "全部优惠" : x.ToString())).ToList();

        /// <summary>
        /// 销售方式
        /// </summary>
        private static readonly List<SelectedItem> SaleTypes = [new("", "全部销售方式"), new("1", "商品销售"), new("2", "商品赠送"), new("3", "商品退货")];

        /// <summary>
        /// 明细的列：列名（表头）与取值
        /// </summary>
        private static readonly (string, Func<OrderItem, object>)[] Columns =
        [
            ("交易号", x => x.TradeNo), ("时间", x => x.FinishDate), ("条码", x => x.BarCode), ("商品名称", x => x.ProductName), ("规格", x => x.SpecName),
            ("类别", x => x.CategoryName), ("品牌", x => x.BrandName), ("供应商", x => x.SupplierName), ("数量", x => x.Quantity.ToString("0.###")),
            ("赠送数量", x => x.GiftQuantity.ToString("0.###")), ("单价", x => x.Price.ToString("0.00")), ("金额", x => x.TotalAmount.ToString("0.00")),
            ("优惠", x => x.TotalDiscountAmount.ToString("0.00")), ("应收", x => x.TotalReceivableAmonut.ToString("0.00")), ("收银员", x => x.CreateUser), ("营业员", x => x.SalesName),
        ];

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            productCategory = BusinessDataService.GetCategoryTree();
            category = productCategory[0].Value;
            productBrands = BusinessDataService.GetBrands();
            supplier = BusinessDataService.GetSuppliers();
            cashiers = await BusinessDataService.GetWorkers("全部收银员");
            saleMans = await BusinessDataService.GetWorkers("全部营业员");
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页销售明细，合计按全部符合条件的明细
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Dropdown values pass through Filter, text filters are trimmed and stay null when
            // unset, and the category key is null when no category is set.
            var param = new SaleReportParam
            {
                BeginTime = beginTime,
                EndTime = endTime,
                CategoryId = category?.Key,
                BrandId = BusinessDataService.Filter(brandId),
                SupplierId = BusinessDataService.Filter(supplierId),
                WorkerNo = BusinessDataService.Filter(cashier),
                SalesCode = BusinessDataService.Filter(saleMan),
                BarCode = barCode?.Trim(),
                SubNo = subNo?.Trim(),
                ProductName = productName?.Trim(),
                TradeNo = tradeNo?.Trim(),
                Member = memberInfo?.Trim(),
                PromotionType = promotionType,
                SaleType = saleType,
            };
            var business = SaleReportBusiness.Instance;
            // Inside the lambda the order is summary, then count, then page. Summary and pageCount
            // are set along the way, and a null result gives an empty item list.
            var items = await Invoke(async () =>
            {
                // Only the first row of the None-type summary is kept; an empty result leaves
                // null, which is replaced below.
                summary = (await business.QuerySaleSummary<SaleProductSaleSummaryData>(param, SaleSummaryType.None)).FirstOrDefault();
                // Rounds up: a count of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages.
                pageCount = (await business.CountSaleItems(param) + pageSize - 1) / pageSize;
                return await business.QuerySaleItems(param, pageIndex, pageSize);
            }) ?? new List<OrderItem>();
            summary ??= new SaleProductSaleSummaryData();
            // A fresh table is built for each page, with one string column per Columns entry, in
            // the same order.
            dataTable = new DataTable();
            foreach (var (name, _) in Columns)
            {
                dataTable.Columns.Add(name, typeof(string));
            }
            foreach (var item in items)
            {
                // Each row takes its values from the Columns selectors in column order. Numbers
                // arrive already formatted, so a quantity of 2.5 shows as "2.5" and a price of
                // 12.3 as "12.30".
                dataTable.Rows.Add(Columns.Select(x => x.Item2(item)).ToArray());
            }
            // The context is rebuilt on the new table so the grid takes its columns and rows from
            // it.
            PageDynamicContext = new DataTableDynamicContext(dataTable);
            isLoading = false;
            // 页码由分页组件点出时，本页不会自行重绘
            StateHasChanged();
        }
    }
}
