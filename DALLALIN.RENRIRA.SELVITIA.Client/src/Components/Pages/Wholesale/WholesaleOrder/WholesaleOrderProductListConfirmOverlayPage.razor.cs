/*
 * Submits a wholesale order built from the page's ticket and selected items, then offers to audit
 * the saved order. The submit runs in the first callback of InvokeInLoading, and the follow-up
 * runs in the second. The `ticket` local carries the service result from one callback to the
 * other. Confirming runs the audit in a nested loading call, shows a success message and navigates
 * to the order list. Cancelling or closing navigates to the list without auditing.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder
{
    /// <summary>
    /// 批发订单确认列表页面
    /// </summary>
    public partial class WholesaleOrderProductListConfirmOverlayPage : BaseWholesaleProductListConfirmOverlayPage<WholesaleOrderVModel>
    {
        /// <summary>
        /// 批发订单服务
        /// </summary>
        [Inject]
        private WholesaleOrderService WholesaleOrderService { get; set; }

        /// <summary>
        /// 进入操作
        /// </summary>
        protected override async Task OnEnter()
        {
            // Declared outside both callbacks so the submit result can be read by the follow-up
            // callback.
            BaseTicketVModel ticket = null;
            await InvokeInLoading(async () =>
            {
                // Runs before the service call, so the order is only submitted once this check
                // returns.
                this.CheckSubmitData();
                // Ticket and SelectedItems come from the base page.
                ticket = await WholesaleOrderService
                    .WholesaleOrderSubmit(this.Ticket, this.SelectedItems);
            },
                async () =>
                {
                    // A null result skips the whole follow-up, so nothing is shown and no
                    // navigation happens.
                    if (ticket != null)
                    {
                        // The ticket number is only passed for display, while the audit uses the
                        // separate ticketId field.
                        await this.InvokeAfterTicketSuccess(
                            "批发订单保存成功",
                            ticket.ticketNo,
                            async () =>
                            {
                                // 确定
                                await InvokeInLoading(
                                    async () =>
                                    {
                                        // 审核
                                        await WholesaleOrderService
                                            .WholesaleOrderAudit(ticket.ticketId);
                                    },
                                    async () =>
                                    {
                                        // 审核成功
                                        await this.ShowInfo("审核成功");
                                        // 导航到列表页
                                        await this.NavigateTo(
                                            "wholesale/order/list");
                                    }, "", "", DialogType.CommonConfirm, null, true, false);
                            },
                            async () =>
                            {
                                // 取消或关闭：跳转到列表页
                                await this.NavigateTo(
                                    "wholesale/order/list");
                            });
                    }
                },
                "",
                "",
                DialogType.CommonConfirm,
                null,
                true,
                true);
        }
    }
}
