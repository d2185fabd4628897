/*
 * A base page for viewing or editing a wholesale ticket's product list, backed by
 * WholesaleOrderService for settings. Like the overlay version, it keeps the full SelectedItems
 * list and a SelectedItemsForShow view that is rebuilt from a stored keyword. Quantity edits
 * remove zero-quantity entries straight away, with no confirmation. CheckSubmitData applies the
 * same empty-cart and zero-price rules before saving.
 */
using BarcodeScanning;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Dispatching;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using static System.Decimal;
using static System.Convert;
using FirstOrDefaultExtend = DALLALIN.RENRIRA.SELVITIA.Common.FirstOrDefaultExtend;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale
{
    public class BaseWholesaleTicketDetail<T> : BasePage where T : BaseWholesaleTicketVModel, new()
    {
        [Inject] public WholesaleOrderService WholesaleOrderService { get; set; }
        /// <summary>
        /// Both the ticket and the settings start as new instances, so CheckSubmitData can read
        /// banSaveWhenZeroPriceExists before LoadSetting has finished.
        /// </summary>
        protected T Ticket { get; set; } = new();
        protected WholesaleSettingVModel Setting { get; set; } = new();
        protected List<WholesaleTicketProductVModel> SelectedItems = [];

        protected List<WholesaleTicketProductVModel> SelectedItemsForShow { get; set; } = [];
        protected string Keyword { get; set; }
        /// <summary>
        /// Replaces Setting with the service result. Callers must await this before zero-price
        /// checks, or the default settings apply.
        /// </summary>
        protected async Task LoadSetting()
        {
            Setting = await WholesaleOrderService.WholesaleSetting();
        }

        /// <summary>
        /// An empty cart fails first. When banSaveWhenZeroPriceExists is "1", the first item priced
        /// at zero or below is named, with "等" appended if there are more than one.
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
        
        /// <summary>
        /// Keeping the keyword lets Query be called again after the list changes, so the filter is
        /// re-applied without the caller passing the keyword again.
        /// </summary>
        protected Task Search(string value)
        {
            Keyword = value;
            return Query();
        }

        /// <summary>
        /// With no keyword, the view list is refilled in place. Otherwise it is replaced by the
        /// case-sensitive matches on product number, sub number or name.
        /// </summary>
        protected Task Query()
        {
            if (Keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems);
            }
            else
            {
                SelectedItemsForShow = SelectedItems.Where(o =>
                    o.productNo.Contains(Keyword) || o.subNo.Contains(Keyword) || o.productName.Contains(Keyword)).ToList();
            }

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The match is by specId. A quantity copies the new data onto the entry. No quantity drops
        /// the entry from both lists at once, without a dialog. The method always returns a
        /// completed true.
        /// </summary>
        protected Task<bool> InputQuantity(WholesaleTicketProductVModel item)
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
                    SelectedItems.Remove(cur);
                    SelectedItemsForShow.Remove(cur);
                }
            }

            StateHasChanged();
            return Task.FromResult(true);
        }
    }
}
