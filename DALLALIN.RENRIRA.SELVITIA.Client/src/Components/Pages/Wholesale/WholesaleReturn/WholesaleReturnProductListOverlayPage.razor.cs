/*
 * Return-specific behaviour for the product list overlay. It edits quantities through a popup on a
 * copy, opens the confirm page with the current ticket and selection, and opens the shop cart.
 * Ticket, Setting, Result and SelectedItems come from the base and are shared with these pages.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

public partial class WholesaleReturnProductListOverlayPage
{
    /// <summary>
    /// The popup edits a deep copy. OnSubmit finds the matching row in Result.list by specId,
    /// copies the edited values onto it with SetData, and returns InputQuantity's result to the
    /// popup. If no row matches, it shows an error and returns false.
    /// </summary>
    protected override async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
    {
        await OverlayCompService.ShowPopupAsync<WholesaleReturnProductQuantityPopup>(
            new Dictionary<string, object?>()
            {
                ["Current"] = ObjectCopyUtil.DeepCloneByEmit(item),
                ["Setting"] = Setting,
                ["OnSubmit"] = new Func<WholesaleTicketProductVModel, Task<bool>>(async newItem =>
                {
                    var curItem =
                        Result.list.FirstOrDefault(o => o.specId == newItem.specId);
                    if (curItem == null)
                    {
                        await ShowError("找不到商品记录");
                        return false;
                    }

                    curItem.SetData(newItem);
                    return await InputQuantity(curItem);
                })
            });
    }

    protected override async Task OnEnter()
    {
        // Not modal; the confirm page receives the ticket, the selection and the setting.
        await OverlayCompService.ShowPageAsync<WholesaleReturnProductListConfirmOverlayPage>(new()
        {
            ["Ticket"] = Ticket,
            ["SelectedItems"] = SelectedItems,
            ["Setting"] = Setting,
        }, isModal: false);
    }


    async Task GotoShopCart()
    {
        await OverlayCompService.ShowPageAsync<WholesaleReturnProductShopCartOverlayPage, bool>(new()
        {
            ["Ticket"] = Ticket,
            ["Setting"] = Setting,
            ["SelectedItems"] = SelectedItems
        }, isModal: false);
        // Runs once the awaited cart page call returns, so selection info is rebuilt from
        // SelectedItems as it is then.
        RefreshProductSelectInfo();
    }
}
