/*
 * Shows stock totals per category from the server, one page at a time, with totals read from the
 * response's SumData. OnInitializedAsync loads the store and category choices and starts on the
 * first category node. GoPage sends the category key, the nonzero switch, the limit text, the page
 * and the store to StockApi.StockSummaryCategory. It keeps the rows, the totals and the page
 * count. Search restarts at page 1.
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
    public partial class StockSummaryCategory : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private List<TreeViewItem<TreeData>> productCategory;

        /// <summary>
        /// Set to the first tree node at start; its Key is sent, or null when unset.
        /// </summary>
        private TreeData categoryCategory;

        private List<SelectedItem> stores;

        /// <summary>
        /// Sent as the last argument; null when no store is chosen.
        /// </summary>
        private string storeCategory;
        /// <summary>
        /// The stock limits stay as typed text, and blank input is kept as is.
        /// </summary>
        private string minLimitCategory;
        private string maxLimitCategory;

        private int categoryPageCount;
        private int categoryPageIndex;
        /// <summary>
        /// Sent as 1 when set and 0 otherwise.
        /// </summary>
        private bool isNonzeroCategory;
        private bool isPriceAuth;
        private int pageSize;
        /// <summary>
        /// The untyped row list starts null.
        /// </summary>
        List<object> listData;
        private bool isLoading;
        /// <summary>
        /// Summary values are held as a JToken and are null until loaded.
        /// </summary>
        private JToken sumData;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            categoryCategory = productCategory[0].Value;
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 按类别查一页库存与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            categoryPageIndex = index;
            isLoading = true;
            var result = await Invoke(() => new StockApi().StockSummaryCategory<object>(categoryCategory?.Key, isNonzeroCategory ? 1 : 0, minLimitCategory, maxLimitCategory,
                categoryPageIndex, pageSize, storeCategory));
            // Null rows become an empty list; sumData stays null when no result came back.
            listData = result?.ListData ?? new List<object>();
            sumData = result?.SumData;
            // Rounds up: a TotalCount of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages, and
            // no result gives 0.
            categoryPageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
