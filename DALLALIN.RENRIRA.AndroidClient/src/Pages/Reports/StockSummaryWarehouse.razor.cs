/*
 * Shows stock per product for a chosen warehouse from the server, one page at a time, with totals
 * read from the response's SumData. OnInitializedAsync loads the store, warehouse, brand and
 * category choices and starts on the first category node. GoPage sends the warehouse id first,
 * then the product filters, nonzero switch, limits, page and store, to
 * StockApi.StockSummaryWarehouse. It keeps the rows, the totals and the page count. Search
 * restarts at page 1.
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
    public partial class StockSummaryWarehouse : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private string barCodeWarehouse;
        private string subNoWarehouse;
        private string productNameWarehouse;
        private string remWarehouse;
        /// <summary>
        /// The limits are text fields, so blank or non-numeric input is stored unchanged.
        /// </summary>
        private string minLimitWarehouse;
        private string maxLimitWarehouse;
        private List<TreeViewItem<TreeData>> productCategory;
        private TreeData categoryWarehouse;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;
        /// <summary>
        /// Choices for warehouseId, filled once at start.
        /// </summary>
        private List<SelectedItem> warehouses;
        private string brandWarehouse;
        /// <summary>
        /// Sent as the last argument; null when no store is chosen.
        /// </summary>
        private string storeWarehouse;
        /// <summary>
        /// Null until a warehouse is chosen from the list.
        /// </summary>
        private string warehouseId;
        /// <summary>
        /// Sent as 1 when set and 0 otherwise.
        /// </summary>
        private bool isNonzeroWarehouse;
        private bool isPriceAuth;
        private int warehousePageCount;
        private int warehousePageIndex;
        private int pageSize;
        /// <summary>
        /// The rows are untyped objects and start null.
        /// </summary>
        List<object> listData;
        private bool isLoading;
        /// <summary>
        /// Totals come as a JToken, looked up by key at runtime, and are null before the first
        /// load.
        /// </summary>
        private JToken sumData;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            warehouses = BusinessDataService.GetWarehouses();
            productBrands = BusinessDataService.GetBrands();
            productCategory = BusinessDataService.GetCategoryTree();
            // Index 0 must exist, so GetCategoryTree has to return at least one node.
            categoryWarehouse = productCategory[0].Value;
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 按仓库查一页各商品的库存与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            warehousePageIndex = index;
            isLoading = true;
            // warehouseId is sent first and stays null until one is chosen; the text filters go as
            // typed.
            var result = await Invoke(() => new StockApi().StockSummaryWarehouse<object>(warehouseId, remWarehouse, productNameWarehouse, categoryWarehouse?.Key, brandWarehouse,
                barCodeWarehouse, subNoWarehouse, isNonzeroWarehouse ? 1 : 0, minLimitWarehouse, maxLimitWarehouse, warehousePageIndex, pageSize, storeWarehouse));
            // Null rows become an empty list; sumData stays null when no result came back.
            listData = result?.ListData ?? new List<object>();
            sumData = result?.SumData;
            // Rounds up: a TotalCount of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages, and
            // no result gives 0.
            warehousePageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
