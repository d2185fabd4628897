/*
 * Detail page for one wholesale sale ticket, with its id taken from the route. Initialization
 * loads settings, fetches the full ticket, and converts it into SelectedItems, which are also
 * appended to the display list. All of this runs in one loading wrapper whose result sets
 * IsLoadSuccess, and then the base initialization runs. Delete and Audit each ask for
 * confirmation, call the service with TicketId, show a message and go back.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell;

/// <summary>
/// 批发：批发销售单查看、审核、删除
/// </summary>
[Layout(typeof(NormalLayout))]
[Route("/wholesale/sell/detail/{ticketId:long}")]
public partial class WholesaleSellDetailPage : BaseWholesaleTicketDetail<WholesaleSellExtendVModel>
{
    [Inject] public WholesaleSellService WholesaleSellService { get; set; }

    /// <summary>
    /// Bound from the {ticketId:long} route segment.
    /// </summary>
    [Parameter, EditorRequired] public long TicketId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        IsLoadSuccess = await InvokeInLoading(async () =>
        {
            // Settings load before the ticket is fetched.
            await LoadSetting();

            var ticketFullInfo = await WholesaleSellService.WholesaleSellFullGet(TicketId);
            Ticket = ticketFullInfo.ticket;
            SelectedItems = ticketFullInfo.ConvertToProdcut();
            // Appends the same item objects, so both lists refer to them.
            SelectedItemsForShow.AddRange(SelectedItems);
        }, loadingMsg: "加载中...");

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 删除
    /// </summary>
    private async Task Delete()
    {
        // Confirmation uses the Warn dialog type; only after a successful delete does the page
        // show a message and go back.
        await InvokeInLoading(async () => { await WholesaleSellService.WholesaleSellDelete(TicketId); },
            async () =>
            {
                await ShowInfo("删除成功");
                await GoBack();
            }, "是否确定删除该单据？", confirmType: DialogType.Warn, loadingMsg: "加载中...");
    }

    /// <summary>
    /// 审核
    /// </summary>
    private async Task Audit()
    {
        // After a successful audit, the page shows a message and returns instead of reloading.
        await InvokeInLoading(async () => { await WholesaleSellService.WholesaleSellAudit(TicketId); },
            async () =>
            {
                await ShowInfo("审核成功");
                await GoBack();
            }, "是否确定审核？", loadingMsg: "加载中...");
    }
}
