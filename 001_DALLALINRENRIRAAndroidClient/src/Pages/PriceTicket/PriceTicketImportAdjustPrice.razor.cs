using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    /// <summary>
    /// A dialog whose result is a list of products.
    /// </summary>
    public class PriceTicketImportAdjustPrice : BaseDialog<List<ProductExt>>
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }


        /// <summary>
        /// Both dates default to today's midnight, taken once when the dialog is built.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private string auditStatus;
        private string man;
        private string sn;
        private List<AdjustPriceTicketDetailResponse> ticketItems = new List<AdjustPriceTicketDetailResponse>();
        /// <summary>
        /// Null until assigned, while the ticket item list above starts empty.
        /// </summary>
        private List<AdjustPriceTicketDetailResponse> selectedTicketItems;
        private List<AdjustPriceTicketResponse> tickets = new List<AdjustPriceTicketResponse>();
        private AdjustPriceTicketResponse currentSelectedTicket;
        /// <summary>
        /// Each key maps to exactly one product. Adding an existing key with Add throws, whereas
        /// assigning through the indexer replaces it.
        /// </summary>
        private Dictionary<string, ProductExt> allProducts;

    }
}
