/*
 * Rounding dialog for weighed items. The cashier enters a target amount; in one mode the weight is
 * recalculated at the current price, and in the other a new unit price is calculated at the
 * current weight. The price path checks the new price against the item's minimum sale price and
 * purchase price using the line sales settings. It then replaces the manual-price promotions with
 * a BargainCommodity promotion. In both modes the updated OrderItem is passed to OnAcceptClick.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class WeightRoundDialog : BaseDialog<DialogResult>, IDisposable
    {
        private decimal lastWeight;
        protected override bool EnabledShortcutKey => true;

        WeightRoundTypeEnum  _roundType = 0;
 
        string name;

        decimal price;

        decimal amount;

        decimal quantity;

        decimal roundAmount;

        Worker worker;
        string tabKey = RandomNumberQuerySnProvider.Next(999).ToString();

        string noticeSalePriceLtMinPrice;

        string noticSalePriceMiniPurPrice;

        string disallowSalePrice;

        string disallowPurPrice;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent;[Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        OrderItem _orderItem;
        [Parameter] public OrderItem OrderItem { get => _orderItem; set => _orderItem = value; }

        /// <summary>
        /// 取整的金额
        /// </summary>
        string roundText;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            worker = BusinessConsts.Worker;
            name = _orderItem.ProductName;
            // Price and quantity are copied once on open. Submit divides by these copies, not by
            // later item values.
            price = _orderItem.SalePrice;
            quantity = _orderItem.Quantity;
            lastWeight = _orderItem.Quantity;
            amount = _orderItem.TotalReceivableAmonut;
            // Starts in Price mode, replacing the field initializer value.
            _roundType = WeightRoundTypeEnum.Price;
            noticeSalePriceLtMinPrice = $"取整后单价低于最低售价{_orderItem.MinPrice:0.00}";
            noticSalePriceMiniPurPrice = $"取整后单价低于进价{_orderItem.PurPrice:0.00}";
            // These setting values are passed to AlertPriceMsg, which decides whether a low price
            // may go ahead.
            disallowSalePrice = BusinessDataCache.Cache.GetLineSalesSetting("disallow_sale_price_lt_min_price");
            disallowPurPrice = BusinessDataCache.Cache.GetLineSalesSetting("disallow_sale_price_lt_pur_price");
        }

        /// <summary>
        /// 确认：按金额改单价（重量不变）或按金额改重量（单价不变）
        /// </summary>
        public override async Task Submit()
        {
            // Parses straight into roundAmount. A zero starting quantity also fails, because the
            // price path divides by it.
            if (!decimal.TryParse(roundText, out roundAmount) || roundAmount <= 0m || quantity <= 0m)
            {
                await AlertDialog.ShowErrorMessage("请输入取整后的金额");
                return;
            }
            if (_roundType == WeightRoundTypeEnum.Weight)
            {
                // Needs a non-zero price. For example, 10.00 at 3.99 gives 2.50626…, which ToRound
                // rounds to 3 places. Promotions are left unchanged on this path.
                _orderItem.Quantity = OrderUtils.ToRound(roundAmount / price, 3);
            }
            else
            {
                // For example, 20.00 over 2.5 kg gives 8. Rounding to four decimals keeps the line
                // amount close to the target.
                var newPrice = OrderUtils.ToRound(roundAmount / quantity, 4);
                // Each failed check stops the submit unless AlertPriceMsg returns true. The
                // minimum-price check runs before the purchase-price check.
                if (newPrice < _orderItem.MinPrice && !await AlertPriceMsg(disallowSalePrice, noticeSalePriceLtMinPrice)) return;
                if (newPrice < _orderItem.PurPrice && !await AlertPriceMsg(disallowPurPrice, noticSalePriceMiniPurPrice)) return;
                // Existing manual prices are removed before the new bargain price is added, so
                // only this one remains.
                _orderItem.Promotions.RemoveAll(x => PromotionEngine.ManualPriceTypes.Contains(x.PromotionType));
                var promotion = PromotionBusiness.NewPromotion(_orderItem, PromotionType.BargainCommodity);
                promotion.BargainPrice = newPrice;
                promotion.Reason = "称重取整";
                promotion.ModifyUser = worker?.No;
                _orderItem.Promotions.Add(promotion);
            }
            await OnAcceptClickEvent.InvokeAsync(new TransparentEventArgs(this, _orderItem));
            await Close(DialogResult.Yes);
        }

        public void Dispose()
        {
        }
    }
}
