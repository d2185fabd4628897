/*
 * A shopping-cart overlay base for wholesale tickets that keeps two lists: SelectedItems, the cart
 * the parent passes in and shares, and SelectedItemsForShow, the filtered view that is rendered.
 * Quantity edits, deletes, clearing and keyword search all find or change entries in SelectedItems
 * and keep the view list in step, then re-render. A zero quantity or a delete goes through a
 * warning dialog through Invoke before anything is removed. CheckSubmitData checks the cart before
 * saving.
 */
using BarcodeScanning;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using static System.Decimal;
using static System.Convert;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale
{
    public abstract class BaseWholesaleProductShopCartOverlayPage<T> : BaseOverlayComp where T : BaseWholesaleTicketVModel
    {
        [Parameter, EditorRequired]
        public T Ticket { get; set; }
        [Parameter, EditorRequired] public List<WholesaleTicketProductVModel> SelectedItems { get; set; } = [];
        /// <summary>
        /// Starts empty and is filled from SelectedItems in OnInitializedAsync, so it must not be
        /// read before initialisation.
        /// </summary>
        protected List<WholesaleTicketProductVModel> SelectedItemsForShow { get; set; } = [];
        [Parameter, EditorRequired] public WholesaleSettingVModel Setting { get; set; }

        protected override async Task OnInitializedAsync()
        {
            SelectedItemsForShow.AddRange(SelectedItems);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Entries are matched by specId, not by reference. If item has a quantity, its data is
        /// copied onto the cart entry. Otherwise removal is offered through a warning dialog, and
        /// the second callback restores the entry's recent data. StateHasChanged runs even when no
        /// entry matches, and the result is always true.
        /// </summary>
        protected virtual async Task<bool> InputQuantity(WholesaleTicketProductVModel item)
        {
            var cur = SelectedItems.FirstOrDefault(o => o.specId == item.specId);
            if (cur != null)
            {
                if (item.HaveQuantity)
                {
                    cur.SetData(item);
                }
                else
                {
                    await Invoke(() =>
                    {
                        // The entry is reset to its initial data before it leaves the cart, and it
                        // is removed from both lists so the view cannot show an entry that is no
                        // longer in the cart.
                        cur.ResumeInitData();
                        SelectedItems.Remove(cur);
                        SelectedItemsForShow.Remove(cur);
                        return Task.CompletedTask;
                    }, null, item.productName ?? "", "是否确认删除？", DialogType.Warn, () =>
                    {
                        cur.ResumeRecentlyData();
                        return Task.CompletedTask;
                    });
                }
            }

            StateHasChanged();
            return true;
        }

        protected async Task Clear()
        {
            // The confirm callback empties both lists. The prompt text goes in the title slot, and
            // the message is empty.
            await Invoke(() =>
            {
                SelectedItems.Clear();
                SelectedItemsForShow.Clear();
                StateHasChanged();
                return Task.CompletedTask;
            }, null, "是否确认清空全部商品？", "", DialogType.Warn);
        }

        /// <summary>
        /// An empty keyword refills the existing view list in place. A non-empty keyword replaces
        /// it with a new list of entries whose product number, sub number or name contains the
        /// keyword, case-sensitively.
        /// </summary>
        protected Task Search(string keyword)
        {
            if (keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems);
            }
            else
            {
                SelectedItemsForShow = SelectedItems.Where(o =>
                    o.productNo.Contains(keyword) || o.subNo.Contains(keyword) || o.productName.Contains(keyword)).ToList();
            }

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike InputQuantity, nothing happens when no cart entry shares item's specId, and there
        /// is no cancel callback.
        /// </summary>
        protected async Task DeleteItem(WholesaleTicketProductVModel item)
        {
            var cur = SelectedItems.FirstOrDefault(o => o.specId == item.specId);
            if (cur != null)
            {
                await Invoke(() =>
                {
                    SelectedItemsForShow.Remove(cur);
                    SelectedItems.Remove(cur);
                    StateHasChanged();
                    return Task.CompletedTask;
                }, null, item.productName ?? "", "是否确认删除？", DialogType.Warn);
            }
        }

        /// <summary>
        /// Fails with a message when the cart is empty. When the setting value is "1", it also
        /// fails on any price of zero or below. With two such items, the first named A, the message
        /// names "A等".
        /// </summary>
        protected void CheckSubmitData()
        {
            ThrowMsgExIF(SelectedItems.IsNullOrEmpty(), "请选择商品");
            if (Setting.banSaveWhenZeroPriceExists == "1")
            {
                var zeroPriceProducts = SelectedItems.Where(o => o.price <= 0).ToList();
                if (!zeroPriceProducts.IsNullOrEmpty())
                {
                    var productName = zeroPriceProducts.FirstOrDefault()!.productName;
                    if (zeroPriceProducts.Count > 1)
                        productName += "等";
                    ThrowMsgEx($"商品[{productName}]价格不能为0");
                }
            }
        }
    }
}
