/*
 * Dialog that searches price-adjustment tickets, lets the user open one and pick its detail lines,
 * and returns the matching local products priced at the adjusted values. OnInitializedAsync first
 * builds the product map from PriceTicketIndex.SpecProducts and then runs Query. Query replaces
 * the ticket list and clears the open ticket and its details. SelectTicket loads one ticket's
 * details and marks every line as selected. Submit passes the selected lines through
 * PriceTicketIndex.LabelProducts, keyed by SpecId. It closes with the result only when that result
 * is non-empty.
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
    public partial class PriceTicketImportAdjustPrice : BaseDialog<List<ProductExt>>
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }


        /// <summary>
        /// Both ends of the date range default to today, so the first query covers only today's
        /// tickets; they are sent as yyyy-MM-dd strings.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private string auditStatus;
        private string man;
        private string sn;
        private List<AdjustPriceTicketDetailResponse> ticketItems = new List<AdjustPriceTicketDetailResponse>();
        private List<AdjustPriceTicketDetailResponse> selectedTicketItems;
        private List<AdjustPriceTicketResponse> tickets = new List<AdjustPriceTicketResponse>();
        private AdjustPriceTicketResponse currentSelectedTicket;
        /// <summary>
        /// Product lookup taken once at initialization and reused by Submit; its keys are matched
        /// against each detail line's SpecId.
        /// </summary>
        private Dictionary<string, ProductExt> allProducts;

        private string message;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            allProducts = PriceTicketIndex.SpecProducts();
            await Query();
        }

        /// <summary>
        /// 按调价日期、审核状态（空为全部）、调价人、单号查询调价单
        /// </summary>
        private async Task Query()
        {
            // An empty auditStatus is sent as -1, meaning all statuses; any other value goes
            // through ToInt. Only page 1 of at most 200 tickets is requested, and a null result
            // becomes an empty list.
            var result = await Invoke(() => new AdjustPriceApi().TicketList(sn, man, string.IsNullOrEmpty(auditStatus) ? -1 : auditStatus.ToInt(), 1, 200, beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));
            tickets = result?.ListData ?? new List<AdjustPriceTicketResponse>();
            // The details on screen belong to the previous ticket list, so the open ticket and its
            // lines are reset with every new query.
            currentSelectedTicket = null;
            ticketItems = new List<AdjustPriceTicketDetailResponse>();
            message = tickets.Count == 0 ? "没有符合条件的调价单" : null;
        }

        /// <summary>
        /// 选中调价单：列出明细，全部选中
        /// </summary>
        private async Task SelectTicket(AdjustPriceTicketResponse ticket)
        {
            currentSelectedTicket = ticket;
            // Fetches page 1 with up to 1000 detail lines for the chosen ticket.
            var result = await Invoke(() => new AdjustPriceApi().TicketDetailList(ticket.Id, 1, 1000));
            ticketItems = result?.ListData ?? new List<AdjustPriceTicketDetailResponse>();
            // A copy, so unticking lines changes the selection without removing rows from
            // ticketItems.
            selectedTicketItems = ticketItems.ToList();
        }

        /// <summary>
        /// 导入选中明细的商品，各打一张，价签上是调整后的零售价与会员价
        /// </summary>
        public override async Task Submit()
        {
            // Each selected line yields one label (quantity 1), and the callback overwrites the
            // product's sale and member prices with the ticket's new prices.
            var result = PriceTicketIndex.LabelProducts(allProducts, selectedTicketItems, o => o.SpecId, o => 1, (o, product) =>
            {
                product.SalePrice = o.NewSalePrice;
                product.VipPrice = o.NewVipPrice;
            });
            // With nothing to return, the error is shown and the dialog stays open for another
            // choice.
            if (result.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择本机有的商品");
                return;
            }
            await Close(result);
        }
    }
}
