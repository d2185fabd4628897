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
    public class StockSummaryStore : BaseComponent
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
        private string storeStore;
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
    }
}
