/*
 * Runs the purchase-return product list overlay, keeping each listed row's return price,
 * quantities and dates in step with the SelectedItems map keyed by specId. A quantity popup edits
 * a deep clone of a row and calls back into SubmitQuantity. SubmitQuantity finds the live row in
 * Result.list and hands it to InputQuantity, which validates the input and then stores it.
 * InputQuantity writes the values to both the row and its selected entry, or clears them and drops
 * the selection when the total quantity is zero. After the shopping-cart page closes,
 * RefreshProductSelectInfo re-syncs every row from whatever SelectedItems holds at that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseOrder;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn;

public partial class PurchaseReturnProductListOverlayPage: BasePurchaseProductListOverlayPage<PurchaseReturnVModel>
{
    /// <summary>
    /// Rebuilds the display fields of every row from SelectedItems. A row with no selected entry
    /// loses its price and dates and shows zero for all three quantities. A selected row copies the
    /// six values from its entry.
    /// </summary>
    protected override void RefreshProductSelectInfo()
    {
        foreach (var item in Result.list)
        {
            var specId = item.GetValueOrDefault("specId").ToLong();
            var selectedItem = SelectedItems.GetValueOrDefault(specId);
            if (selectedItem == null)
            {
                item.Remove("price");
                item.Remove("productionDate");
                item.Remove("expiryTime");
                item["returnQuantity"] = 0;
                item["giftReturnQuantity"] = 0;
                item["qty"] = 0;
            }
            else
            {
                item["price"] = selectedItem.GetValueOrDefault("price");
                item["returnQuantity"] = selectedItem.GetValueOrDefault("returnQuantity");
                item["giftReturnQuantity"] = selectedItem.GetValueOrDefault("giftReturnQuantity");
                item["qty"] = selectedItem.GetValueOrDefault("qty");
                item["productionDate"] = selectedItem.GetValueOrDefault("productionDate");
                item["expiryTime"] = selectedItem.GetValueOrDefault("expiryTime");
            }
        }
    }

    protected override async Task ShowProductQuantityPopup(Dictionary<string, object?> item)
    {
        // The popup gets a deep clone, so its edits reach the listed row only through OnSubmit.
        // The callback returns false when the input is rejected.
        await OverlayCompService.ShowPopupAsync<PurchaseReturnProductQuantityPopup>(new()
        {
            { "Current" , item.DeepClone()},
            { "Setting" , Setting},
            {"OnSubmit",  (Func<Dictionary<string, object?>,decimal, decimal,decimal, DateTime, Task<bool>>)(
                async(item,purPrice,quantity,giftQuantity,productionDate) =>  await SubmitQuantity(item,purPrice,quantity,giftQuantity,productionDate)
                )}
        });
    }
    
    
    private async Task<bool> SubmitQuantity(Dictionary<string, object?> item,decimal purPrice, decimal quantity,
        decimal giftQuantity, DateTime productionDate)
    {
        // Looks the row up by specId converted to long, because the popup's item is a clone and
        // not the object held in Result.list. If several rows match, the first one is used.
        var goods =
            Result.list.FirstOrDefault(o =>
                o.GetValueOrDefault("specId").ToLong() == item.GetValueOrDefault("specId").ToLong());
        if(goods == null)
        {
            await ShowError("找不到商品记录");
            return false;
        }

        return await InputQuantity(goods, purPrice, quantity, giftQuantity, productionDate);
    }
    
    
    private async Task<bool> InputQuantity(Dictionary<string, object?> item,decimal purPrice, decimal quantity,
        decimal giftQuantity, DateTime productionDate)
    {
        // A zero price is rejected only when the setting is the string "0" and a paid quantity is
        // being returned. A gift-only return (quantity 0) still passes with a price of 0.
        if (Setting.purPriceIsZero == "0" && purPrice == 0 && quantity > 0)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
            StateHasChanged();
            return false;
        }

        // When purchasePriceTip is "1", a price above the row's basePurPrice is rejected, again
        // only when a paid quantity is being returned.
        if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal()
                                          && quantity > 0)
        {
            await ShowError($"商品[{item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
            StateHasChanged();
            return false;
        }

        // qty is derived from returnQuantity by Divide4Fix with purchaseSpec, and is stored on
        // both the entry and the row.
        var purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
        var specId = item.GetValueOrDefault("specId").ToLong();
        var selectProduct = SelectedItems.GetValueOrDefault(specId);
        if (selectProduct != null)
        {
            // The sum of paid and gift quantities decides whether the selection is kept or
            // cleared. For example, 0 paid plus 2 gift keeps it.
            if (quantity + giftQuantity > 0)
            {
                var validDays = item.GetValueOrDefault("validDays").ToDecimal();
                // Expiry is the production date plus validDays cast to int, so 2.5 days becomes 2.
                // When validDays is zero or negative, both date fields are set to Consts.NullDate
                // instead.
                if (validDays > 0)
                {
                    selectProduct["productionDate"] = productionDate;
                    selectProduct["expiryTime"] = productionDate.AddDays((int)validDays);
                }
                else
                {
                    selectProduct["productionDate"] = Consts.NullDate;
                    selectProduct["expiryTime"] = Consts.NullDate;
                }

                selectProduct["returnQuantity"] = quantity;
                selectProduct["qty"] = quantity.Divide4Fix(purchaseSpec);
                selectProduct["giftReturnQuantity"] = giftQuantity;
                selectProduct["price"] = purPrice;
                // The row mirrors the selected entry so the list shows the new values without
                // another refresh.
                item["returnQuantity"] = quantity;
                item["qty"] = selectProduct["qty"];
                item["giftReturnQuantity"] = giftQuantity;
                item["price"] = purPrice;
                item["productionDate"] = selectProduct["productionDate"];
                item["expiryTime"] = selectProduct["expiryTime"];
            }
            else
            {
                // Resets the row to the same state RefreshProductSelectInfo gives an unselected
                // row, then deselects the product.
                item["returnQuantity"] = 0;
                item["qty"] = 0;
                item["giftReturnQuantity"] = 0;
                item.Remove("price");
                item.Remove("productionDate");
                item.Remove("expiryTime");
                SelectedItems.Remove(specId);
            }
        }
        else if (quantity + giftQuantity > 0)
        {
            // Starts a new selection. The row object itself is stored in SelectedItems, so the
            // entry and the row are the same dictionary. A zero total with no prior selection
            // changes nothing and still returns true.
            item["returnQuantity"] = quantity;
            item["qty"] = quantity.Divide4Fix(purchaseSpec);
            item["giftReturnQuantity"] = giftQuantity;
            item["price"] = purPrice;
            var validDays = item.GetValueOrDefault("validDays").ToDecimal();
            if (validDays > 0)
            {
                item["productionDate"] = productionDate;
                item["expiryTime"] = productionDate.AddDays((int)validDays);
            }
            else
            {
                item["productionDate"] = Consts.NullDate;
                item["expiryTime"] = Consts.NullDate;
            }

            SelectedItems[specId] = item;
        }

        StateHasChanged();
        return true;
    }

    private async Task GotoShopCart()
    {
        await OverlayCompService.ShowPageAsync<PurchaseReturnProductShopCartOverlayPage, bool>(new() 
        {
            { "Ticket", Ticket } , { "Setting", Setting}, { "SelectedItems", SelectedItems }
        });
        // The cart receives the same SelectedItems instance, so the rows are re-synced from it
        // once the cart page returns.
        RefreshProductSelectInfo();
    }

    /// <summary>
    /// Opens the confirm page with Ticket and SelectedItems only. Unlike the cart, it does not pass
    /// Setting, and no refresh follows.
    /// </summary>
    protected override async Task OnEnter()
    {
        await OverlayCompService.ShowPageAsync<PurchaseReturnProductListConfirmOverlayPage>(new()
        {
            {"Ticket", Ticket},
            {"SelectedItems", SelectedItems}
        });
    }
}
