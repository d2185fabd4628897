/*
 * Shows the products chosen for a purchase return in a confirmation overlay, lets the user filter
 * them by keyword, and submits the return on Enter. SelectedItems from the parent is the source of
 * truth. SelectedItemsForShow is only a display copy, rebuilt from it on init and on every search.
 * Submission always sends every selected item, whatever the current filter. After a successful
 * save, the saved ticket can be audited or left as is, and both paths navigate to the return list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    public partial class PurchaseReturnProductListConfirmOverlayPage : BaseOverlayComp
    {

        [Inject]
        private PurchaseReturnService PurchaseReturnService { get; set; }

        [Parameter]
        [EditorRequired]
        public PurchaseReturnVModel Ticket { get; set; }

        [Parameter]
        [EditorRequired]
        public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new Dictionary<long, Dictionary<string, object>>();

        /// <summary>
        /// Filtered view used only for display. It is always derived from SelectedItems and never
        /// read by OnEnter.
        /// </summary>
        public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new List<Dictionary<string, object>>();

        protected override async Task OnInitializedAsync()
        {
            SelectedItemsForShow.AddRange(SelectedItems.Values);
            await base.OnInitializedAsync();
        }

        private Task Search(string keyword)
        {
            // An empty keyword restores the full list in place, so the same list instance is kept.
            if (keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // Matches are case-sensitive substrings of product number, sub number or name. For
                // example, keyword "A1" matches productNo "XA12" but not "xa12".
                SelectedItemsForShow = SelectedItems.Values.Where(o =>
                          o.GetValueOrDefault("productNo").ToStr().Contains(keyword)
                          || o.GetValueOrDefault("subNo").ToStr().Contains(keyword)
                          || o.GetValueOrDefault("productName").ToStr().Contains(keyword)
                    ).ToList();
            }
            // Re-renders so the overlay shows the new list.
            StateHasChanged();
            return Task.CompletedTask;
        }

        protected override async Task OnEnter()
        {

            // Declared outside the lambdas so the completion callback can read what the submit
            // call returned.
            BaseTicketVModel ticket = null;

            await InvokeInLoading(async () =>
            {
                // Sends all selected values, not the filtered SelectedItemsForShow.
                ticket = await this.PurchaseReturnService.PurchaseReturnSubmit(Ticket, SelectedItems.Values.ToList());
            }, async () =>
            {
                // A null result skips all success handling, leaving the overlay where it is.
                if (ticket is not null)
                {
                    // The first callback audits the saved ticket by its id and navigates after a
                    // success message. The second navigates without auditing.
                    await this.InvokeAfterTicketSuccess("采购退货单保存成功", ticket.ticketNo, async () =>
                               {
                                   await InvokeInLoading(async () =>
                                   {
                                       await this.PurchaseReturnService.PurchaseReturnAudit(ticket.ticketId);
                                   }, async () =>
                                   {
                                       await this.ShowInfo("审核成功");
                                       await this.NavigateTo("purchase/return/list");
                                   }, "", "", DialogType.CommonConfirm, null, true, false);
                               }, async () =>
                               {
                                   await this.NavigateTo("purchase/return/list");
                               });
                }
            });
        }
    }
}
