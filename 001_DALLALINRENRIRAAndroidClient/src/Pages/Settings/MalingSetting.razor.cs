using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-maling")]
    public class MalingSetting:BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Each value is turned into text once, at construction, through ToString.
        /// </summary>
        string enableBillML = UserConfig.BILL_ML_TYPE.ToString();

        string enableProductML = UserConfig.PRODUCT_ML_TYPE.ToString();

        List<MLItem> billMLItems = new List<MLItem>();

        List<MLItem> productMLItems = new List<MLItem>();

        bool cart_show_single_maling = false;

        bool pay_real_amount_except_cash = false;

        string billMLType = "";

        string productMLType = "";

        /// <summary>
        /// This adds a Description to SelectedItem, and Description has no initializer.
        /// </summary>
        public class MLItem : SelectedItem
        {
            public string Description { get; set; }

        }

    }

}
