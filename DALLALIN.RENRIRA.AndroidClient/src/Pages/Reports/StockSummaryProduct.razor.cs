/*
 * Shows stock per product from the server, one page at a time, with totals read from the
 * response's SumData. OnInitializedAsync loads the store, brand and category choices and starts on
 * the first category node. GoPage sends the text filters, category key, brand, nonzero switch,
 * limits, page and store to StockApi.StockSummaryProduct. It keeps the rows, the totals and the
 * page count. Search restarts at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Generic;
using System.Web;
using ZXing;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class StockSummaryProduct : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private string barCodeProduct;
        private string subNoProduct;
        private string productNameProduct;
        /// <summary>
        /// Sent first in the query, as typed.
        /// </summary>
        private string remProduct;
        /// <summary>
        /// The limits are strings, so empty and non-numeric input are both kept as typed.
        /// </summary>
        private string minLimitProduct;
        private string maxLimitProduct;
        private List<TreeViewItem<TreeData>> productCategory;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;

        /// <summary>
        /// Starts on the first tree node; its Key is sent, or null when unset.
        /// </summary>
        private TreeData categoryProduct;

        private string brandProduct;
        /// <summary>
        /// Sent as the last argument; null when no store is chosen.
        /// </summary>
        private string storeId;

        /// <summary>
        /// Starts at 1, while the other page indexes in these reports start at the default 0.
        /// </summary>
        private int productPageIndex = 1;
        private int productPageCount;
        /// <summary>
        /// Sent as 1 when set and 0 otherwise.
        /// </summary>
        private bool isNonzeroProduct;
        private bool isPriceAuth;
        private int pageSize;
        List<object> listData;
        private bool isLoading;
        /// <summary>
        /// A JToken read by key at runtime. It is null until a load assigns it.
        /// </summary>
        private JToken sumData;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            productBrands = BusinessDataService.GetBrands();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            categoryProduct = productCategory[0].Value;
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 按商品查一页库存与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            productPageIndex = index;
            isLoading = true;
            // The text filters go untrimmed, as typed.
            var result = await Invoke(() => new StockApi().StockSummaryProduct<object>(remProduct, productNameProduct, categoryProduct?.Key, brandProduct, barCodeProduct, subNoProduct,
                isNonzeroProduct ? 1 : 0, minLimitProduct, maxLimitProduct, productPageIndex, pageSize, storeId));
            // Null rows become an empty list; sumData stays null when no result came back.
            listData = result?.ListData ?? new List<object>();
            sumData = result?.SumData;
            // Rounds up: a TotalCount of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages, and
            // no result gives 0.
            productPageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
