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
    public class StockSummaryCategory : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private List<TreeViewItem<TreeData>> productCategory;

        private TreeData categoryCategory;

        private List<SelectedItem> stores;

        private string storeCategory;
        /// <summary>
        /// The stock limits stay as typed text, and blank input is kept as is.
        /// </summary>
        private string minLimitCategory;
        private string maxLimitCategory;

        private int categoryPageCount;
        private int categoryPageIndex;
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

    }
}
