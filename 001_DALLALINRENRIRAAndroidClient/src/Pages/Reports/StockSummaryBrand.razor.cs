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

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public class StockSummaryBrand : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;

        private string brandBrand;
        private string storeBrand;
        /// <summary>
        /// The limits are kept as the text that was typed, so empty or non-numeric input is stored
        /// as is.
        /// </summary>
        private string minLimitBrand;
        private string maxLimitBrand;

        private bool isNonzeroBrand;
        private bool isPriceAuth;
        private int brandPageCount;
        private int brandPageIndex;
        private int pageSize;
        /// <summary>
        /// Rows are untyped objects and start null.
        /// </summary>
        List<object> listData;
        private bool isLoading;
        /// <summary>
        /// Totals arrive as a JToken and are read by key at runtime. It is null before any load.
        /// </summary>
        private JToken sumData;

    }
}
