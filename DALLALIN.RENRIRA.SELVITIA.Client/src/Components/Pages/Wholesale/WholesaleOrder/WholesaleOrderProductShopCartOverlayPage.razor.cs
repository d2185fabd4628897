/*
 * Runs the wholesale order cart overlay. Entering checks the submit data and then opens the
 * confirmation overlay with the ticket, selected items and setting. Tapping a product opens a
 * quantity popup whose submission is routed to InputQuantity.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder;

public partial class WholesaleOrderProductShopCartOverlayPage : BaseWholesaleProductShopCartOverlayPage<WholesaleOrderVModel>
{
    protected override async Task OnEnter()
    {
        await Invoke(async () =>
        {
            // The check runs before ShowPageAsync, so if it throws, the confirmation page is not
            // opened.
            CheckSubmitData();
            await OverlayCompService.ShowPageAsync<WholesaleOrderProductListConfirmOverlayPage>(new()
            {
                { "Ticket", Ticket },
                { "SelectedItems", SelectedItems },
                { "Setting", Setting }
            });
        });
        StateHasChanged();
    }

    protected async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
    {
        // The popup receives the clone from DeepCloneByEmit rather than the listed item itself.
        // Its OnSubmit returns InputQuantity's result for the edited item.
        await OverlayCompService.ShowPopupAsync<WholesaleOrderProductQuantityPopup>(new()
        {
            { "Current", ObjectCopyUtil.DeepCloneByEmit(item) },
            {
                "OnSubmit", async (WholesaleTicketProductVModel newItem) =>
                {
                    return await InputQuantity(newItem);
                }
            }
        });
    }
}
