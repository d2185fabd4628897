/*
 * Submits the wholesale sell ticket with the selected items when the overlay is entered, then lets
 * the user either audit the saved ticket or go straight back to the sell list. Both the submit and
 * the audit run through InvokeInLoading, whose second callback uses the result of the first.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell;

/// <summary>
/// 批发销售商品列表确认页
/// </summary>
public partial class WholesaleSellProductListConfirmOverlayPage: BaseWholesaleProductListConfirmOverlayPage<WholesaleSellVModel>
{
    #region 服务类

    /// <summary>
    /// 批发销售单服务
    /// </summary>
    [Inject]
    private WholesaleSellService? WholesaleSellService { get; set; }

    #endregion

    #region 重写基类方法

    /// <summary>
    /// 进入指定覆盖层页面
    /// </summary>
    protected override async Task OnEnter()
    {
        // Declared outside the lambdas so the follow-up callback can read the ticket returned by
        // the submit.
        BaseTicketVModel? ticket = null;
        await InvokeInLoading(async () =>
        {
            // Runs before the submit, so if it throws, the submit call is skipped.
            CheckSubmitData();
            ticket = await this.WholesaleSellService.WholesaleSellSubmit(this.Ticket, this.SelectedItems);
        }, async () =>
        {
            // A null ticket ends the flow with no message and no navigation.
            if (ticket != null)
            {
                await InvokeAfterTicketSuccess($"批发销售单保存成功", $"{ticket.ticketNo}", async () =>
                {
                    await InvokeInLoading(async () =>
                    {
                        // Audits by the id of the ticket just saved, so the audit needs a
                        // successful submit first.
                        await this.WholesaleSellService.WholesaleSellAudit(ticket.ticketId);
                    }, async () =>
                    {
                        await ShowInfo($"审核成功");
                        await NavigateTo($"wholesale/sell/list");
                    }, "", "", DialogType.CommonConfirm, null, true, false);
                }, async () =>
                {
                    // Returns to the list without auditing the ticket.
                    await NavigateTo($"wholesale/sell/list");
                });
            }
        });
    }

    #endregion
}
