/*
 * Lets the user pick a promotion held in the local cache and returns its products, carrying the
 * promotion price and period, as label items. Query reads the cached PromotionTicket rows and
 * filters them in memory by date overlap and by number. SelectTicket builds the label products for
 * a promotion through PriceTicketIndex.LabelProducts and keeps them together with _lastTicket, so
 * picking the same promotion object again reuses the list without another query. Submit closes
 * with whatever part of that list is still ticked.
 */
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
    public partial class PriceTicketImportPromotionLabel : BaseDialog<List<ProductExt>>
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
        /// <summary>
        /// Compared by reference in SelectTicket, not by Id.
        /// </summary>
        private PromotionTicket _lastTicket;

        private string message;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Loaded before the first Query so SelectTicket can match promotion products against
            // it.
            allProducts = PriceTicketIndex.SpecProducts();
            await Query();
        }

        /// <summary>
        /// 下载到本机的促销中，活动期与所选日期有交集、单号包含输入的
        /// </summary>
        private async Task Query()
        {
            // Both bounds become yyyy-MM-dd strings so they can be compared ordinally with the
            // first ten characters of the stored dates.
            var begin = beginTime.ToString("yyyy-MM-dd");
            var end = endTime.ToString("yyyy-MM-dd");
            var all = await Invoke(() => BusinessDataCache.Cache.Query<PromotionTicket>()) ?? new List<PromotionTicket>();
            // A promotion is kept when its start sorts at or before the chosen end and its end is
            // empty or sorts at or after the chosen begin, so ranges that share a single day still
            // overlap. A null start counts as empty and sorts before any date, and an empty end is
            // open. Math.Min stops the slice failing on strings shorter than ten characters, and
            // the number test is a case-sensitive Contains.
            tickets = all.FindAll(o => string.CompareOrdinal((o.StartDate ?? "")[..Math.Min(10, (o.StartDate ?? "").Length)], end) <= 0
                && (string.IsNullOrEmpty(o.EndDate) || string.CompareOrdinal(o.EndDate[..Math.Min(10, o.EndDate.Length)], begin) >= 0)
                && (string.IsNullOrEmpty(sn) || (o.Sn ?? "").Contains(sn)));
            // Only the selected promotion is cleared; the cached product list stays for a later
            // pick of the same object.
            currentSelectedTicket = null;
            message = tickets.Count == 0 ? "没有符合条件的促销" : null;
        }

        /// <summary>
        /// 选中促销：列出本机有的促销商品（价签上是促销价与活动期），全部选中
        /// </summary>
        private async Task SelectTicket(PromotionTicket ticket)
        {
            currentSelectedTicket = ticket;
            // When the same object is picked as last time, the query and LabelProducts are skipped
            // and the cached list is reused.
            if (ticket != _lastTicket)
            {
                var promotionProducts = await Invoke(() => BusinessDataCache.Cache.Query<PromotionProduct>(o => o.PromotionId == ticket.Id)) ?? new List<PromotionProduct>();
                _lastDetailList = PriceTicketIndex.LabelProducts(allProducts, promotionProducts, o => o.SpecId, o => 1, (o, product) =>
                {
                    // A promotion price of 0 or below leaves the product's own special price in
                    // place.
                    product.SpecialPrice = o.SpecialPrice > 0 ? o.SpecialPrice : product.SpecialPrice;
                    // ValidDateDesc is used when it has text; otherwise the period is built as
                    // start, "至", end from the promotion's own date strings.
                    product.SpecialPriceLimitDateDesc = string.IsNullOrEmpty(ticket.ValidDateDesc) ? $"{ticket.StartDate}至{ticket.EndDate}" : ticket.ValidDateDesc;
                });
                _lastTicket = ticket;
            }
            // A copy, so unticking products leaves the cached list whole for the next pick.
            selectedTicketItems = _lastDetailList.ToList();
        }

        public override async Task Submit()
        {
            // Covers both cases: no promotion picked, where the list is null, and every product
            // unticked.
            if (selectedTicketItems == null || selectedTicketItems.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择促销商品");
                return;
            }
            await Close(selectedTicketItems);
        }
    }

}
