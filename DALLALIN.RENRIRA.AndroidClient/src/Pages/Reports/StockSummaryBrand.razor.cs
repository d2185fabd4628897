/*
 * Brand-level stock summary with brand, store, min/max limit and non-zero filters, loaded one page
 * at a time. Initialization loads stores, brands and the purchase-price permission and sets the
 * page size. It then calls Search, which is GoPage(1). GoPage records the page, calls StockApi,
 * and stores the rows, the totals and the page count.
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
    public partial class StockSummaryBrand : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;

        private string brandBrand;
        private string storeBrand;
        private string minLimitBrand;
        private string maxLimitBrand;

        /// <summary>
        /// Sent to the API as 1 when set, otherwise 0.
        /// </summary>
        private bool isNonzeroBrand;
        private bool isPriceAuth;
        private int brandPageCount;
        private int brandPageIndex;
        private int pageSize;
        List<object> listData;
        private bool isLoading;
        private JToken sumData;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            productBrands = BusinessDataService.GetBrands();
            // Permission flag read once at initialization.
            isPriceAuth = BusinessDataService.HasPurPriceAuth();
            pageSize = Consts.DEFAULT_PAGESIZE;
            await Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 按品牌查一页库存与合计
        /// </summary>
        private async Task GoPage(int index)
        {
            brandPageIndex = index;
            isLoading = true;
            var result = await Invoke(() => new StockApi().StockSummaryBrand<object>(brandBrand, isNonzeroBrand ? 1 : 0, minLimitBrand, maxLimitBrand, brandPageIndex, pageSize, storeBrand));
            // A null result gives an empty row list and null totals.
            listData = result?.ListData ?? new List<object>();
            sumData = result?.SumData;
            // Ceiling division: 45 records at a page size of 20 gives (45 + 19) / 20 = 3 pages; no
            // records or a null result gives 0.
            brandPageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
