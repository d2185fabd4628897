using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/printer-manager")]
    public class PrinterManager : BasePage
    {
        #region

        /// <summary>
        /// The printer list starts empty, never null.
        /// </summary>
        private List<PrinterItem> printerItems = new List<PrinterItem>();

        [Inject]
        private NavigationManager navigationManager { get; set; }




        #endregion
    }
}
