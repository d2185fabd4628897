/*
 * Lets the user pick a purchase receipt and import its line items as price-label products. On init
 * it loads the local product map and runs a first query. Picking a ticket loads its details and
 * selects all of them. Submitting passes the selected details to PriceTicketIndex.LabelProducts
 * and closes the dialog with the products it returns. Query drops the current ticket and its
 * detail list, so the details shown belong to the ticket picked after the last search.
 */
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
using DALLALIN.RENRIRA.AndroidBusiness.Apis;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    public partial class PriceTicketImportPurchaseReceipt : BaseDialog<List<ProductExt>>, IDisposable
    {
        #region Parameter

        /// <summary>
        /// Both ends are sent as yyyy-MM-dd, so the time of day is dropped and the default range
        /// covers just today.
        /// </summary>
        DateTime beginTime = DateTime.Now;
        DateTime endTime = DateTime.Today;
        String auditStatus = "Enable";
        String man = "";
        String sn = "";

        List<PurchaseReceiptTicketDetailResponse> ticketItems = new List<PurchaseReceiptTicketDetailResponse>();

        List<PurchaseReceiptTicketDetailResponse> selectedTicketItems = new List<PurchaseReceiptTicketDetailResponse>();


        List<PurchaseReceiptTicketResponse> tickets = new List<PurchaseReceiptTicketResponse>();

        PurchaseReceiptTicketResponse? currentSelectedTicket = null;

        Dictionary<String, ProductExt> allProducts = new Dictionary<string, ProductExt>();
     
        String message;

        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            allProducts = PriceTicketIndex.SpecProducts();
            await Query();
        }

        /// <summary>
        /// 按收货日期、审核状态（Enable已审核，Disable未审核，空为全部）、收货人、单号查询进货单
        /// </summary>
        async Task Query()
        {
            // Maps the status choice to an API code: "Enable" gives 1, "Disable" gives 0, and
            // anything else, such as an empty string, gives -1, meaning all statuses.
            var status = auditStatus switch { "Enable" => 1, "Disable" => 0, _ => -1 };
            var result = await Invoke(() => new PurchaseReceiptApi().TicketList(sn, man, status, 1, 200, beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd")));
            tickets = result?.ListData ?? new List<PurchaseReceiptTicketResponse>();
            currentSelectedTicket = null;
            ticketItems = new List<PurchaseReceiptTicketDetailResponse>();
            message = tickets.Count == 0 ? "没有符合条件的进货单" : null;
        }

        /// <summary>
        /// 选中进货单：列出明细，全部选中
        /// </summary>
        async Task SelectTicket(PurchaseReceiptTicketResponse ticket)
        {
            currentSelectedTicket = ticket;
            // The ticket is recorded before the await, so it stays current even if the detail
            // request returns nothing and the list ends up empty.
            var result = await Invoke(() => new PurchaseReceiptApi().TicketDetailList(ticket.Id, 1, 1000));
            ticketItems = result?.ListData ?? new List<PurchaseReceiptTicketDetailResponse>();
            // ToList makes a separate list, so removing items from the selection leaves
            // ticketItems intact.
            selectedTicketItems = ticketItems.ToList();
        }

        /// <summary>
        /// 导入选中明细的商品，各打一张
        /// </summary>
        public override async Task Submit()
        {
            // Passes SpecId as the key into allProducts and a fixed count of 1 for each selected
            // detail. If nothing comes back, the dialog stays open with an error instead of
            // closing.
            var result = PriceTicketIndex.LabelProducts(allProducts, selectedTicketItems, o => o.SpecId, o => 1);
            if (result.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择本机有的商品");
                return;
            }
            await Close(result);
        }

        public void Dispose()
        {
        }
    }
}
