using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-barcodescale-detail")]
    [Route("/setting-barcodescale-detail/{EditId}")]
    public class BarcodeScaleParameterDetail : BasePage
    {
        #region Fields
        [Parameter]
        public String? EditId { get; set; }

        [Inject]

        private NavigationManager navigationManager { get; set; }

        string scaleBrand = "ELA";

        String name = "1号条码秤";

        String keywords = "";

        bool enableHotKey = false;

        bool autoFillSteelyardCode = false;

        bool dowProPromoPrice = false;

        List<ProductExt> selectedProducts = new List<ProductExt>();

        ProductExt? currentSelected;

        string ip1 = "";
        string ip2 = "";
        string ip3 = "";
        int port = 0;

        /// <summary>
        /// This is nullable, so it must be checked before use when no scale item has been loaded.
        /// </summary>
        BarcodeScaleItem? barcodeScale;

        List<BarcodeScaleItemProduct> barCodeItems = new List<BarcodeScaleItemProduct>();

        /// <summary>
        /// Keys are unique strings, and adding the same key twice throws.
        /// </summary>
        Dictionary<String, ProductExt> saleProductMapping = new Dictionary<string, ProductExt>();


        #endregion
    }
}
