using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    /// <summary>
    /// The dialog's result type is a list of AdjustPriceTicketResponse, the same element type as
    /// the selected list.
    /// </summary>
    public class BarcodeScaleImportAdjustPriceDialog : BaseDialog<List<AdjustPriceTicketResponse>>
    {

        #region Parameter

        DateTime beginTime = DateTime.Now;
        DateTime endTime = DateTime.Today;

        String sn = "";

        List<AdjustPriceTicketResponse> tickets = new List<AdjustPriceTicketResponse>();

        /// <summary>
        /// The picked tickets are held apart from the full ticket list.
        /// </summary>
        List<AdjustPriceTicketResponse> selected = new List<AdjustPriceTicketResponse>();


        /// <summary>
        /// Keys are unique strings, and Add throws on a duplicate.
        /// </summary>
        Dictionary<String, ProductExt> allProducts = new Dictionary<string, ProductExt>();

        #endregion
    }
}
