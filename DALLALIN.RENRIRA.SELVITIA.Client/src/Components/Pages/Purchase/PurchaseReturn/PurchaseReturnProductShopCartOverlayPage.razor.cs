/*
 * Shows the products picked for a purchase return as a Blazor overlay where the user can filter
 * them, remove one or all, edit a product's quantity, price and production date, and then move on
 * to the confirmation page. SelectedItems, keyed by specId, is the store that every change is
 * written to. SelectedItemsForShow holds references to the same row dictionaries, filtered for
 * display, so an edit to a row shows in both. Quantity edits go through a popup that gets a deep
 * clone of the row. Its submit callback looks up the live row by specId and passes it to
 * InputQuantity, which checks the price settings and then writes the values back or drops the row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    /// <summary>
    /// 采购退货 - 商品购物车全屏覆盖页
    /// </summary>
    public partial class PurchaseReturnProductShopCartOverlayPage : BaseOverlayComp
    {
        #region 参数

        [Parameter, EditorRequired]
        public DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase.PurchaseReturnVModel Ticket { get; set; } = null!;

        [Parameter, EditorRequired]
        public PurchaseSettingVModel Setting { get; set; } = null!;

        /// <summary>
        /// Maps specId to the row dictionary. Clear, DeleteItem and InputQuantity change this
        /// instance in place, and OnEnter passes this same instance to the confirmation page.
        /// </summary>
        [Parameter]
        public Dictionary<long, Dictionary<string, object>> SelectedItems { get; set; } = new();

        /// <summary>
        /// 当前购物车用于展示的商品列表
        /// </summary>
        public List<Dictionary<string, object>> SelectedItemsForShow { get; set; } = new();

        #endregion

        #region 生命周期

        protected override async Task OnInitializedAsync()
        {
            // Copies the row references so the list starts unfiltered; the rows themselves are
            // shared, not copied.
            SelectedItemsForShow.AddRange(SelectedItems.Values);

            await base.OnInitializedAsync();
        }

        #endregion

        #region 搜索清空

        /// <summary>
        /// 清空全部商品
        /// </summary>
        private async Task Clear()
        {
            // Both collections are emptied together so the shown list keeps no row that is no
            // longer selected; the work is passed to Invoke with a Warn-type prompt text.
            await Invoke(() =>
            {
                SelectedItems.Clear();
                SelectedItemsForShow.Clear();
                StateHasChanged();

                return Task.CompletedTask;
            }, null, "是否确认清空全部商品？", "", DialogType.Warn);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="keyword"></param>
        private Task Search(string? keyword)
        {
            // An empty keyword refills the existing list instance with every selected row.
            if (keyword.IsNullOrEmpty())
            {
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems.Values);
            }
            else
            {
                // Replaces the list with a new filtered one, using a case-sensitive substring
                // match on productNo, subNo or productName; for example, keyword "12" keeps a row
                // whose productNo is "A120".
                SelectedItemsForShow = SelectedItems.Values.Where(o =>
                                                                  o.GetValueOrDefault("productNo").ToStr().Contains(keyword)
                                                                  || o.GetValueOrDefault("subNo").ToStr().Contains(keyword)
                                                                  || o.GetValueOrDefault("productName").ToStr().Contains(keyword)).ToList();
            }

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private async Task DeleteItem(Dictionary<string, object> item)
        {
            // The indexer throws KeyNotFoundException if the row has no specId, unlike the
            // GetValueOrDefault lookups elsewhere.
            var specId = item["specId"].ToLong();
            var cur = SelectedItems.GetValueOrDefault(specId);
            // An unknown specId does nothing and shows no prompt.
            if (cur != null)
            {
                await Invoke(() =>
                {
                    // Removes the stored instance. Dictionaries compare by reference, so this
                    // works only because the shown list holds the same objects.
                    SelectedItemsForShow.Remove(cur);
                    SelectedItems.Remove(specId);
                    StateHasChanged();

                    return Task.CompletedTask;
                }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn);
            }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// A "price" written by InputQuantity takes precedence over "newPurPrice"; both go through
        /// Retain4Fix.
        /// </summary>
        private decimal GetPurPrice(Dictionary<string, object> item)
        {
            if (item.ContainsKey("price"))
            {
                return item.GetValueOrDefault("price").ToDecimal().Retain4Fix();
            }
            else
            {
                return item.GetValueOrDefault("newPurPrice").ToDecimal().Retain4Fix();
            }
        }

        private DateTime GetProductionDate(Dictionary<string, object> item)
        {
            var today = DateTime.Today;
            var productionDate = item.GetValueOrDefault("productionDate").ToDateTime(Consts.NullDate);
            // A missing or unparsable date falls back to Consts.NullDate, and any date at or
            // before it becomes today.
            if (productionDate <= Consts.NullDate)
            {
                productionDate = today;
            }

            return productionDate;
        }

        /// <summary>
        /// Returns false only when a price setting rejects the input; it returns true after saving,
        /// after the removal path, or when specId is not in the cart.
        /// </summary>
        private async Task<bool> InputQuantity(Dictionary<string, object> item, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate)
        {
            // Checked only when quantity is positive: with purPriceIsZero "0", price 0 and
            // quantity 3 is rejected, but quantity 0 with gift quantity 2 passes.
            if (Setting.purPriceIsZero == "0" && purPrice == decimal.Zero && quantity > decimal.Zero)
            {
                await ShowError($"商品[{@item.GetValueOrDefault("productName").ToStr()}]进价不能为0");
                StateHasChanged();
                return false;
            }

            // With purchasePriceTip "1", basePurPrice 10 and price 10.5 with quantity 1 is
            // rejected.
            if (Setting.purchasePriceTip == "1" && purPrice > item.GetValueOrDefault("basePurPrice").ToDecimal() && quantity > decimal.Zero)
            {
                await ShowError($"商品[{@item.GetValueOrDefault("productName").ToStr()}]采购进价不能大于商品档案进价");
                StateHasChanged();
                return false;
            }

            var purchaseSpec = item.GetValueOrDefault("purchaseSpec").ToDecimal();
            var specId = item.GetValueOrDefault("specId").ToLong();
            var cur = SelectedItems.GetValueOrDefault(specId);
            if (cur != null)
            {
                // A positive total of return and gift quantities keeps the row; a total of zero or
                // less takes the removal path.
                if (quantity + giftQuantity > decimal.Zero)
                {
                    var validDays = item.GetValueOrDefault("validDays").ToDecimal();
                    if (validDays > decimal.Zero)
                    {
                        cur["productionDate"] = productionDate;
                        // The cast truncates validDays, so 7.9 adds 7 days. When validDays is not
                        // positive, both dates are set to NullDate.
                        cur["expiryTime"] = productionDate.AddDays((int)validDays);
                    }
                    else
                    {
                        cur["productionDate"] = Consts.NullDate;
                        cur["expiryTime"] = Consts.NullDate;
                    }
                    cur["returnQuantity"] = quantity;
                    // The package count is derived from the unit quantity and purchaseSpec through
                    // Divide4Fix.
                    cur["qty"] = Divide4Fix(quantity, purchaseSpec);
                    cur["giftReturnQuantity"] = giftQuantity;
                    cur["price"] = purPrice;

                    // From the popup, item is the same dictionary as cur, so these writes are
                    // idempotent; they only matter when a separate row object is passed.
                    item["returnQuantity"] = quantity;
                    item["qty"] = cur["qty"];
                    item["giftReturnQuantity"] = giftQuantity;
                    item["price"] = purPrice;
                    item["productionDate"] = cur["productionDate"];
                    item["expiryTime"] = cur["expiryTime"];
                }
                else
                {
                    // Resets the row's fields and removes it from both collections. The shown list
                    // is filtered by specId rather than by reference.
                    await Invoke(() =>
                    {
                        item["returnQuantity"] = 0;
                        item["qty"] = 0;
                        item["giftReturnQuantity"] = 0;
                        item.Remove("price");
                        item.Remove("productionDate");
                        item.Remove("expiryTime");
                        SelectedItems.Remove(specId);
                        SelectedItemsForShow.RemoveAll(o => o.GetValueOrDefault("specId").ToLong() == specId);
                        return Task.CompletedTask;
                    }, null, item.GetValueOrDefault("productName").ToStr() ?? "", "是否确认删除？", DialogType.Warn);
                }
            }
            StateHasChanged();

            return true;
        }

        #endregion

        #region 底部统计+合计

        protected override async Task OnEnter()
        {
            // Passes the same SelectedItems instance, so the confirmation page works on the live
            // cart.
            await OverlayCompService.ShowPageAsync<PurchaseReturnProductListConfirmOverlayPage>(new Dictionary<string, object>
            {
                { "Ticket", Ticket },
                { "SelectedItems", SelectedItems }
            });

            StateHasChanged();
        }

        #endregion

        #region 点击商品展示数量输入层

        private async Task ShowProductQuantityPopup(Dictionary<string, object> item)
        {
            // The popup gets a deep clone, so its edits do not touch the cart until OnSubmit
            // applies them.
            await OverlayCompService.ShowPopupAsync<PurchaseReturnProductQuantityPopup>(new Dictionary<string, object>
            {
                { "Current", item.DeepCloneByEmit() },
                { "Setting", Setting },
                { "OnSubmit", async (Dictionary<string, object> newItem, decimal purPrice, decimal quantity, decimal giftQuantity, DateTime productionDate) =>
                    {
                            // newItem is the clone, so the live row is looked up by specId; if it
                            // was removed meanwhile, an error is shown and false is returned.
                            var cur = SelectedItems.GetValueOrDefault(newItem.GetValueOrDefault("specId").ToLong());
                        if (cur == null)
                        {
                            await ShowError("找不到商品记录");
                            return false;
                        }

                        return await InputQuantity(cur, purPrice, quantity, giftQuantity, productionDate);
                    }
                }
            });
        }

        #endregion
    }
}
