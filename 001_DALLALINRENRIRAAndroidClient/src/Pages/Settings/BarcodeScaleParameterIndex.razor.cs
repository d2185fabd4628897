using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-barcodescale-index")]
    public class BarcodeScaleParameterIndex : BasePage
    {
        #region
        /// <summary>
        /// Despite its name, this holds BarcodeScaleItem entries and starts empty.
        /// </summary>
        private List<BarcodeScaleItem> printerItems = new List<BarcodeScaleItem>();

        [Inject]
        private NavigationManager navigationManager { get; set; }
        #endregion
    }
}
