/*
 * Shows the purchase-order items chosen earlier in an overlay, lets the user filter them by
 * keyword, and on confirm submits the order and then offers to audit it. SelectedItems is the
 * source data, and SelectedItemsForShow is only a display view rebuilt from its values, so
 * filtering never changes what is submitted. Submitting and auditing run one after the other, and
 * the audit can only start once submission has returned a ticket.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;

public partial class PurchaseOrderProductListConfirmOverlayPage : BaseOverlayComp
{
    [Inject]
    PurchaseOrderService PurchaseOrderService { get; set; }

    [Parameter, EditorRequired]
    public PurchaseOrderVModel Ticket { get; set; }

    [Parameter, EditorRequired]
    public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new();

    public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        // Copies the row dictionaries into the display list, so the first render shows every
        // selected item.
        SelectedItemsForShow.AddRange(SelectedItems.Values);

        await base.OnInitializedAsync();
    }

    Task Search(string keyword)
    {
        // An empty keyword refills the existing list in place; otherwise a new list keeps the rows
        // whose product number, sub number or name contains the keyword, using case-sensitive
        // matching.
        if (keyword.IsNullOrEmpty())
        {
            SelectedItemsForShow.Clear();
            SelectedItemsForShow.AddRange(SelectedItems.Values);
        }
        else
            SelectedItemsForShow = SelectedItems.Values.Where(o => o.GetValueOrDefault("productNo").ToStr().Contains(keyword) ||
                                                                   o.GetValueOrDefault("subNo").ToStr().Contains(keyword) ||
                                                                   o.GetValueOrDefault("productName").ToStr().Contains(keyword)).ToList();

        StateHasChanged();

        return Task.CompletedTask;
    }

    /// <summary>
    /// 确认采购订单
    /// </summary>
    protected override async Task OnEnter()
    {
        BaseTicketVModel ticket = null;

        // Submits all of SelectedItems, not the filtered view, so any search in effect does not
        // drop rows from the order.
        await InvokeInLoading(async () => { ticket = await PurchaseOrderService.PurchaseOrderSubmit(Ticket, SelectedItems.Values.ToList()); },
            async () =>
            {
                // A null ticket skips the success prompt, and the overlay stays open.
                if (ticket is not null)
                    await InvokeAfterTicketSuccess("采购订单保存成功", ticket.ticketNo, async () =>
                    {
                        // The audit runs only if the user takes the first choice in the success
                        // prompt; the second choice goes back to the order list without auditing.
                        await InvokeInLoading(async () => { await PurchaseOrderService.PurchaseOrderAudit(ticket.ticketId); },
                            async () =>
                            {
                                await ShowInfo("审核成功");
                                await NavigateTo("purchase/order/list");
                            }, checkIsInInvoking: false, loadingMsg: "加载中...");
                    }, async () => { await NavigateTo("purchase/order/list"); });
            }, confirmType: DialogType.CommonConfirm, loadingMsg: "加载中...");
    }
}
