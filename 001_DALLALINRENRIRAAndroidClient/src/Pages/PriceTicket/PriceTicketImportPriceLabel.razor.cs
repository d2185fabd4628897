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
    public class PriceTicketImportPriceLabel: BaseDialog<List<ProductExt>>
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Start and end default to today's local midnight, fixed at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private string ticketStatus;
        private string sn;
        private List<ProductPriceLabelTicketDetailResponse> ticketItems = new List<ProductPriceLabelTicketDetailResponse>();
        /// <summary>
        /// Null until assigned, while the full item list starts empty.
        /// </summary>
        private List<ProductPriceLabelTicketDetailResponse> selectedTicketItems;
        private List<ProductPriceLabelTicketResponse> tickets = new List<ProductPriceLabelTicketResponse>();
        /// <summary>
        /// One product per key. A repeated key throws on Add but overwrites through the indexer.
        /// </summary>
        private Dictionary<string, ProductExt> allProducts;
        private ProductPriceLabelTicketResponse currentSelectedTicket;
    }
}
