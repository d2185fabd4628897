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
    public class PriceTicketImportPromotionLabel : BaseDialog<List<ProductExt>>
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private string man;
        private string sn;
        /// <summary>
        /// Holds products directly rather than ticket detail rows. It is null until assigned.
        /// </summary>
        private List<ProductExt> selectedTicketItems;
        private List<PromotionTicket> tickets = new List<PromotionTicket>();
        /// <summary>
        /// One product per key. Add throws on a repeated key, while indexer assignment overwrites
        /// it.
        /// </summary>
        private Dictionary<string, ProductExt> allProducts;
        private PromotionTicket currentSelectedTicket;
        /// <summary>
        /// Both of these start null and keep their value until reassigned.
        /// </summary>
        private List<ProductExt> _lastDetailList;
        private PromotionTicket _lastTicket;

    }

}
