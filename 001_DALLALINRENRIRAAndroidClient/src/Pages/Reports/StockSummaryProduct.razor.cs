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
    public class StockSummaryProduct : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private string barCodeProduct;
        private string subNoProduct;
        private string productNameProduct;
        private string remProduct;
        /// <summary>
        /// The limits are strings, so empty and non-numeric input are both kept as typed.
        /// </summary>
        private string minLimitProduct;
        private string maxLimitProduct;
        private List<TreeViewItem<TreeData>> productCategory;
        private List<SelectedItem> productBrands;
        private List<SelectedItem> stores;

        private TreeData categoryProduct;

        private string brandProduct;
        private string storeId;

        /// <summary>
        /// Starts at 1, while the other page indexes in these reports start at the default 0.
        /// </summary>
        private int productPageIndex = 1;
        private int productPageCount;
        private bool isNonzeroProduct;
        private bool isPriceAuth;
        private int pageSize;
        List<object> listData;
        private bool isLoading;
        /// <summary>
        /// A JToken read by key at runtime. It is null until a load assigns it.
        /// </summary>
        private JToken sumData;

    }
}
