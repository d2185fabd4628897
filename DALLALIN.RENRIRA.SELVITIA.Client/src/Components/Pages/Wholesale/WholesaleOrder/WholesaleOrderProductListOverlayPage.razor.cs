/*
 * Specializes the shared wholesale product list for orders by sending quantity edits, confirmation
 * and cart viewing to order-specific popups and pages. Quantity edits work on a deep copy, and
 * only a submitted copy is written back onto the matching entry in Result.list before
 * InputQuantity runs. Entering passes Ticket, SelectedItems and Setting to the confirmation page
 * after CheckSubmitData, and the cart page gets the same three values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleOrder
{
    /// <summary>
    /// 批发订单商品列表
    /// </summary>
    public partial class WholesaleOrderProductListOverlayPage : BaseWholesaleProductListOverlayPage<WholesaleOrderVModel>
    {
        protected override async Task ShowProductQuantityPopup(WholesaleTicketProductVModel item)
        {
            // The popup gets a clone, so a cancelled edit leaves the listed item unchanged.
            await OverlayCompService.ShowPopupAsync<WholesaleOrderProductQuantityPopup>(new Dictionary<string, object?>()
            {
                { nameof(WholesaleOrderProductQuantityPopup.Current), item.DeepCloneByEmit() },
                {
                    nameof(WholesaleOrderProductQuantityPopup.OnSubmit), async (WholesaleTicketProductVModel newItem) =>
                    {
                        // Matching is by specId, so the first entry with that spec receives the
                        // edit; when none matches, the popup is told false after an error.
                        var edit = Result.list.FirstOrDefault(o => o.specId == newItem.specId);
                        if (edit == null)
                        {
                            await ShowError("找不到商品记录");
                            return false;
                        }
                        edit.SetData(newItem);
                        return await InputQuantity(edit);
                    }
                }
            });
        }

        protected override async Task OnEnter()
        {
            await Invoke(async () =>
            {
                // Runs before the confirmation page opens, inside the same Invoke call.
                CheckSubmitData();
                await OverlayCompService.ShowPageAsync<WholesaleOrderProductListConfirmOverlayPage>(new Dictionary<string, object?>()
                {
                    { nameof(WholesaleOrderProductListConfirmOverlayPage.Ticket), Ticket },
                    { nameof(WholesaleOrderProductListConfirmOverlayPage.SelectedItems), SelectedItems },
                    { nameof(WholesaleOrderProductListConfirmOverlayPage.Setting), Setting }
                }, false);
            });
        }

        private async Task GotoShopCart()
        {
            await OverlayCompService.ShowPageAsync<WholesaleOrderProductShopCartOverlayPage, bool>(new Dictionary<string, object?>()
            {
                { nameof(WholesaleOrderProductShopCartOverlayPage.Ticket), Ticket },
                { nameof(WholesaleOrderProductShopCartOverlayPage.Setting), Setting },
                { nameof(WholesaleOrderProductShopCartOverlayPage.SelectedItems), SelectedItems }
            }, false);
            // Runs only after the cart page's task completes, so the selection info reflects any
            // changes made there.
            RefreshProductSelectInfo();
        }
    }
}
