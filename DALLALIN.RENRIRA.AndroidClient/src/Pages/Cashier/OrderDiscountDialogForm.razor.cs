/*
 * Whole-order discount dialog. It loads the discount reasons and, on submit, builds an enabled
 * OrderDiscount promotion from the entered percentage. PromotionEngine.ApplyOrderPromotion applies
 * that promotion to the order before the promotion itself is passed to OnAcceptClick.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class OrderDiscountDialogForm : BaseDialog<DialogResult>
    {
        BaseParameter selectedReason;

        BootstrapInput<string> discountInput;

        List<BaseParameter> resonDataSource;

        Components.ReasonControl reason;

        string discountValue;

        PromotionType _source;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
         
        AuthVModel _auth; 
        [Parameter] public AuthVModel auth { get => _auth; set => _auth = value; }

        OrderObject _orderObject; 
        [Parameter] public OrderObject orderObject { get => _orderObject; set => _orderObject = value; }
        protected override bool EnabledShortcutKey => true;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _source = PromotionType.OrderDiscount;
            resonDataSource = BusinessDataCache.Cache.GetDetailReason("discount_reason");
        }

        /// <summary>
        /// 确认：整单折扣率（1-100）按明细分摊（先去掉已有的整单折扣）
        /// </summary>
        public override async Task Submit()
        {
            // Same range rule as the line discount: the value must parse and lie in (0, 100], so 0
            // fails and 100 passes.
            if (!decimal.TryParse(discountValue, out var rate) || rate <= 0m || rate > 100m)
            {
                await AlertDialog.ShowErrorMessage("请输入1-100的折扣，例如九折输入90");
                return;
            }
            var promotionOrder = PromotionBusiness.NewPromotion(_orderObject, _source);
            promotionOrder.DiscountRate = OrderBusiness.Convert2CalculateRate(rate);
            // The reason name falls back to a fixed order-discount label when none is picked.
            promotionOrder.Reason = selectedReason?.Name ?? "整单折扣";
            promotionOrder.Enabled = true;
            promotionOrder.ModifyUser = _auth?.WorkerNo;
            // The order object is changed here, before the callback, so the caller receives a
            // promotion already applied to its order.
            PromotionEngine.ApplyOrderPromotion(_orderObject, promotionOrder);
            // The callback argument is the promotion, not the order.
            await OnAcceptClickEvent.InvokeAsync(new TransparentEventArgs(this, promotionOrder));
            await Close(DialogResult.Yes);
        }
    }
}
