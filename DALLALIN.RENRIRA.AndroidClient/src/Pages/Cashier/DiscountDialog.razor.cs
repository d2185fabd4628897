/*
 * Discount dialog for one product line. On open it loads the discount reasons and, if the item
 * already has a product-discount promotion, builds a label that shows its rate. Submit turns the
 * entered percentage into a bargain price and checks that price against the item's minimum sale
 * price. It then swaps any manual-price promotion for a new product-discount promotion, hands the
 * item to OnAcceptClick and closes. Restore removes only the product-discount promotions and
 * reports the item with a Replace action.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class DiscountDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Reason picked in the dialog. When it is null, the promotion reason falls back to a
        /// default label.
        /// </summary>
        BaseParameter selectedReason;
        Components.ReasonControl reason;
        List<BaseParameter> resonDataSource;

        string restoreText;

        /// <summary>
        /// Raw text of the entered percentage, parsed only in Submit.
        /// </summary>
        string discountValue;

        /// <summary>
        /// Promotion type this dialog creates and removes. OnInitialized sets it to
        /// ProductDiscount.
        /// </summary>
        PromotionType _source;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        AuthVModel _auth;
        [Parameter] public AuthVModel auth { get => _auth; set => _auth = value; }

        OrderItem _orderItem;
        [Parameter] public OrderItem orderItem { get => _orderItem; set => _orderItem = value; }
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// Returns a completed task and does nothing on close.
        /// </summary>
        public Task OnClose(DialogResult result) => Task.CompletedTask;

        /// <summary>
        /// 折扣原因、已有的折扣
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            _source = PromotionType.ProductDiscount;
            resonDataSource = BusinessDataCache.Cache.GetDetailReason("discount_reason");
            var current = _orderItem.Promotions?.Find(x => x.PromotionType == _source);
            // The stored rate is multiplied by 100 and shown with up to two decimals, so a stored
            // 0.875 shows as 87.5%. restoreText stays null when the item has no product discount.
            restoreText = current == null ? null : $"当前折扣 {current.DiscountRate * 100m:0.##}%";
        }

        /// <summary>
        /// 确认：折扣率（1-100，90为九折）生成商品折扣，折后价不低于最低售价
        /// </summary>
        public override async Task Submit()
        {
            // Rejects text that does not parse and any value outside (0, 100]. So 0 and 101 both
            // fail, and 100 passes.
            if (!decimal.TryParse(discountValue, out var rate) || rate <= 0m || rate > 100m)
            {
                await AlertDialog.ShowErrorMessage("请输入1-100的折扣，例如九折输入90");
                return;
            }
            // The percentage is converted by Convert2CalculateRate, multiplied by the sale price
            // and rounded by OrderBusiness.ToRound.
            var price = OrderBusiness.ToRound(_orderItem.SalePrice * OrderBusiness.Convert2CalculateRate(rate));
            // A price under MinPrice stops the submit unless AlertPriceMsg, given the sale setting
            // for that case, returns true.
            if (price < _orderItem.MinPrice && !await AlertPriceMsg(BusinessDataCache.Cache.GetLineSalesSetting("disallow_sale_price_lt_min_price"), $"折后价{price:0.00}低于最低售价{_orderItem.MinPrice:0.00}"))
            {
                return;
            }
            var promotion = PromotionBusiness.NewPromotion(_orderItem, _source);
            promotion.BargainPrice = price;
            promotion.DiscountRate = OrderBusiness.Convert2CalculateRate(rate);
            // The reason name or the fixed default is stored on the promotion. The operator's
            // worker number is stored only when auth is set.
            promotion.Reason = selectedReason?.Name ?? "折扣";
            promotion.ModifyUser = _auth?.WorkerNo;
            // Every manual-price promotion is removed before the new one is added. The item then
            // ends with this discount as its only manual price.
            _orderItem.Promotions.RemoveAll(x => PromotionEngine.ManualPriceTypes.Contains(x.PromotionType));
            _orderItem.Promotions.Add(promotion);
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, _orderItem));
            await Close(DialogResult.Yes);
        }

        /// <summary>
        /// 恢复原价：去掉商品折扣
        /// </summary>
        private async Task Restore()
        {
            // Only ProductDiscount promotions are removed; other manual prices stay on the item.
            _orderItem.Promotions.RemoveAll(x => x.PromotionType == _source);
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, _orderItem, TransparentAction.Replace));
            await Close(DialogResult.Yes);
        }
    }
}
