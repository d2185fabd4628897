/*
 * Finds price-label tickets on the server, shows the detail rows of the one picked, and closes
 * with products built from the rows left ticked. OnInitializedAsync loads the local product map
 * from PriceTicketIndex.SpecProducts before the first Query, since Submit matches rows against it
 * through each row's SpecId. Query replaces the ticket list and clears the picked ticket and its
 * rows; SelectTicket then loads that ticket's rows and ticks them all. Submit passes each row's
 * LabelNum as its count, and its callback stamps products with the picked ticket's id.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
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
    public partial class PriceTicketImportPriceLabel: BaseDialog<List<ProductExt>>
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Start and end default to today's local midnight, fixed at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        /// <summary>
        /// Kept as text; Query sends -1 when it is null or empty and its ToInt value otherwise.
        /// </summary>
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

        private string message;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Loaded once, before the first Query, and reused by every Submit.
            allProducts = PriceTicketIndex.SpecProducts();
            await Query();
        }

        /// <summary>
        /// 按制单日期、状态（空为全部）、单号查询价签单
        /// </summary>
        private async Task Query()
        {
            // The dates are sent as yyyy-MM-dd strings, so their time of day plays no part.
            var result = await Invoke(() => new ProductPriceLabelApi().TicketList(string.IsNullOrEmpty(ticketStatus) ? -1 : ticketStatus.ToInt(), beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"), sn));
            tickets = result?.ListData ?? new List<ProductPriceLabelTicketResponse>();
            // Clearing the picked ticket and its rows keeps details from the previous result from
            // showing against the new list.
            currentSelectedTicket = null;
            ticketItems = new List<ProductPriceLabelTicketDetailResponse>();
            message = tickets.Count == 0 ? "没有符合条件的价签单" : null;
        }

        /// <summary>
        /// 选中价签单：列出明细，全部选中
        /// </summary>
        private async Task SelectTicket(ProductPriceLabelTicketResponse ticket)
        {
            currentSelectedTicket = ticket;
            // Asks for page 1 with a size of 1000, so only the first 1000 rows of a ticket are
            // listed.
            var result = await Invoke(() => new ProductPriceLabelApi().TicketDetailList(ticket.Id.ToString(), 1, 1000));
            ticketItems = result?.ListData ?? new List<ProductPriceLabelTicketDetailResponse>();
            // ToList makes a separate list, so unticking rows changes selectedTicketItems but not
            // ticketItems.
            selectedTicketItems = ticketItems.ToList();
        }

        /// <summary>
        /// 导入选中明细的商品：按明细张数打印，记下价签单（打印后回写打印次数）
        /// </summary>
        public override async Task Submit()
        {
            // The callback reads currentSelectedTicket, so Submit depends on SelectTicket having
            // run first.
            var result = PriceTicketIndex.LabelProducts(allProducts, selectedTicketItems, o => o.SpecId, o => o.LabelNum, (o, product) => product.ProductPriceLabelTicket = currentSelectedTicket.Id.ToString());
            // An empty result keeps the dialog open with an error instead of closing with no
            // products.
            if (result.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择本机有的商品");
                return;
            }
            await Close(result);
        }
    }
}
