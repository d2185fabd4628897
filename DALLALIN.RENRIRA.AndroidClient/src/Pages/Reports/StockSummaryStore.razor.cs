/*
 * Shows stock totals per store from the server in a single request. OnInitializedAsync loads the
 * store, brand and category choices, starts on the first category node and sets the page size
 * before Search. Search sends the product filters, category key, brand, nonzero switch, limits and
 * store to StockApi.StockSummaryStore. It always asks for page 1 and keeps only the returned rows.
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
    public partial class StockSummaryStore : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private string barCodeStore;
        private string subNoStore;
        private string productNameStore;
        private string remStore;
        /// <summary>
        /// Stock limits are held as the typed text, and empty or non-numeric input is kept as is.
        /// </summary>
        private string minLimitStore;
        private string maxLimitStore;
        private List<TreeViewItem<TreeData>> productCategory;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;

        private TreeData categoryStore;

        private string brandStore;
        /// <summary>
        /// Sent as the last argument; null when no store is chosen.
        /// </summary>
        private string storeStore;
        /// <summary>
        /// Sent as 1 when set and 0 otherwise.
        /// </summary>
        private bool isNonzeroStore;
        private bool isPriceAuth;

        /// <summary>
        /// Zero until assigned. This page keeps no page index or page count of its own.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// The untyped row list starts null.
        /// </summary>
        List<object> listData;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            productBrands = BusinessDataService.GetBrands();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            categoryStore = productCategory[0].Value;
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            // Set before Search, since Search sends it as the page size.
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        /// <summary>
        /// 按门店合计库存（门店不多，只查一页）
        /// </summary>
        private async Task Search()
        {
            isLoading = true;
            // Only the first page of pageSize rows is requested; the text filters go as typed.
            var result = await Invoke(() => new StockApi().StockSummaryStore<object>(remStore, productNameStore, categoryStore?.Key, brandStore, barCodeStore, subNoStore,
                isNonzeroStore ? 1 : 0, minLimitStore, maxLimitStore, 1, pageSize, storeStore));
            // Null rows become an empty list; the result's SumData and TotalCount are not read
            // here.
            listData = result?.ListData ?? new List<object>();
            isLoading = false;
        }
    }
}
