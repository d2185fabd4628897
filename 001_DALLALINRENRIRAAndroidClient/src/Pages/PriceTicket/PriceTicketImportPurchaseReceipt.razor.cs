using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidCommon;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    public partial class PriceTicketImportPurchaseReceipt : BaseDialog<List<ProductExt>>, IDisposable
    {
        #region Parameter

        /// <summary>
        /// The default window runs from the moment the dialog is created to midnight of today, so
        /// both ends are fixed once, at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now;
        DateTime endTime = DateTime.Today;
        String auditStatus = "Enable";
        String man = "";
        String sn = "";

        List<PurchaseReceiptTicketDetailResponse> ticketItems = new List<PurchaseReceiptTicketDetailResponse>();

        List<PurchaseReceiptTicketDetailResponse> selectedTicketItems = new List<PurchaseReceiptTicketDetailResponse>();


        List<PurchaseReceiptTicketResponse> tickets = new List<PurchaseReceiptTicketResponse>();

        /// <summary>
        /// This is null until a receipt is picked, so any code that reads it must handle the
        /// unselected case.
        /// </summary>
        PurchaseReceiptTicketResponse? currentSelectedTicket = null;

        /// <summary>
        /// Products are keyed by string, and Dictionary.Add throws on a repeated key, so each key
        /// maps to exactly one ProductExt.
        /// </summary>
        Dictionary<String, ProductExt> allProducts = new Dictionary<string, ProductExt>();
     
        #endregion

        public void Dispose()
        {
        }
    }
}
