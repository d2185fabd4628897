/*
 * Blazor page for viewing or editing one wholesale order, found by the ticket id in the route. On
 * start it loads the settings and then the ticket and its product lines, inside a loading wrapper
 * whose result goes into IsLoadSuccess. Products are picked and quantities edited through overlay
 * popups. Delete, stop and audit each ask for confirmation, call the order service with TicketId,
 * show a message and go back. Saving checks and submits the data, then offers to audit the saved
 * ticket.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder;

/// <summary>
/// 批发：批发订单查看或编辑
/// </summary>
[Layout(typeof(NormalLayout))]
[Route("/wholesale/order/detail/{ticketId:long}")]
public partial class WholesaleOrderDetailPage : BaseWholesaleTicketDetail<WholesaleOrderExtendVModel>
{
    [Parameter, EditorRequired] public long TicketId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
            await LoadSetting();

            var ticketFullInfo = await WholesaleOrderService.WholesaleOrderFullGet(TicketId);
            Ticket = ticketFullInfo.ticket;
            SelectedItems = ticketFullInfo.ConvertToProdcut(false);
            // Items are appended, so SelectedItemsForShow keeps whatever it already held and gains
            // the loaded lines.
            SelectedItemsForShow.AddRange(SelectedItems);
        }, loadingMsg: "加载中...");

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 选择商品，页面回显
    /// </summary>
    private async Task SelectProduct()
    {
        // The popup receives the same SelectedItems list the page holds, and its bool result is
        // ignored.
        await OverlayCompService.ShowPopupAsync<WholesaleOrderProductListOverlayPage, bool>(new()
            {
                {"Ticket", Ticket!},
                {"Setting", Setting!},
                {"SelectedItems", SelectedItems},
            });

        // Query runs once the awaited popup call completes, whatever the popup returned.
        await Query();
    }

    /// <summary>
    ///显示商品数量
    /// </summary>
    private async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
    {
        // An audited ticket returns here before any popup opens, so its quantities cannot be
        // changed from this page.
        if (Ticket!.status == 1)
        {
            // 已审核
            return;
        }

        // The popup edits a deep clone, so the listed item stays unchanged until OnSubmit passes
        // the edited copy to InputQuantity.
        await OverlayCompService.ShowPopupAsync<WholesaleOrderProductQuantityPopup>(new()
        {
            {"Current", item.DeepCloneByEmit()},
            {
                "OnSubmit",
                async (WholesaleTicketProductVModel newItem) => { return await InputQuantity(newItem); }
            },
        });
    }

    /// <summary>
    /// 删除
    /// </summary>
    private async Task Delete()
    {
        await InvokeInLoading(async () => { await WholesaleOrderService.WholesaleOrderDelete(TicketId); },
            async () =>
            {
                await ShowInfo("删除成功");
                await GoBack();
            }, "是否确定删除该单据？", confirmType: DialogType.Warn, loadingMsg: "加载中...");
    }

    /// <summary>
    /// 终止
    /// </summary>
    private async Task Stop()
    {
        await InvokeInLoading(async () => { await WholesaleOrderService.WholesaleOrderStop(TicketId); },
            async () =>
            {
                await ShowInfo("终止成功");
                await GoBack();
            }, "是否确定终止该单据？", confirmType: DialogType.Warn, loadingMsg: "加载中...");
    }

    /// <summary>
    /// 审核
    /// </summary>
    private async Task Audit()
    {
        await InvokeInLoading(async () => { await WholesaleOrderService.WholesaleOrderAudit(TicketId); },
            async () =>
            {
                await ShowInfo("审核成功");
                await GoBack();
            }, "是否确定审核？", loadingMsg: "加载中...");
    }

    /// <summary>
    /// 保存
    /// </summary>
    private async Task Submit()
    {
        // Declared outside the lambdas so the success callback can read what the submit returned;
        // if it stays null, no follow-up is offered.
        BaseTicketVModel? ticket = null;

        await InvokeInLoading(async () =>
                {
                    CheckSubmitData();

                    // 提交服务器
                    ticket = await WholesaleOrderService.WholesaleOrderSubmit(Ticket!, SelectedItems);
                },
                async () =>
                {
                    if (ticket is not null)
                    {
                        // Receives the saved ticket number, an action that audits the saved
                        // ticket, and GoBack as the other choice.
                        await InvokeAfterTicketSuccess(
                            "批发订单保存成功", ticket.ticketNo, async () =>
                            {
                                // 审核
                                await InvokeInLoading(
                                    async () => { await WholesaleOrderService.WholesaleOrderAudit(ticket!.ticketId); },
                                    async () =>
                                    {
                                        await ShowInfo("审核成功");
                                        await GoBack();
                                    }, "", "", DialogType.CommonConfirm, null, true, false, "加载中...");
                            }, GoBack
                        );
                    }
                }
            , loadingMsg: "加载中...");
    }
}
