/*
 * Applies a whole-order bargain. OnInitialized removes any existing manual discount and takes the
 * receivable amount that is left. Submit accepts a target amount below that receivable, creates a
 * ManualDiscount promotion for the difference, applies it to the order, and passes it to the
 * parent.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class OrderBargainDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// selectedReason stays null until a reason is chosen.
        /// </summary>
        private BaseParameter selectedReason;
        private List<DALLALIN.RENRIRA.AndroidModel.BaseParameter> resonDataSource;
        private string bargainValue;
        private PromotionType _source;

        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// orderObject and auth are supplied by the parent. Both stay null if the parent does not
        /// pass them.
        /// </summary>
        [Parameter]
        public OrderObject orderObject { get; set; }

        [Parameter] public AuthVModel auth {  get; set; }

        ReasonControl reason;

        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 当前应收
        /// </summary>
        private decimal receivableAmount;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _source = PromotionType.ManualDiscount;
            resonDataSource = BusinessDataCache.Cache.GetDetailReason("bargain_reason");
            // The old manual discount is removed before the receivable is read, so a new bargain
            // starts from the amount without it.
            PromotionEngine.RemoveOrderPromotion(orderObject, _source);
            receivableAmount = orderObject.ReceivableAmount;
        }

        /// <summary>
        /// 确认：整单议价为应收的目标金额，差额按明细分摊
        /// </summary>
        public override async Task Submit()
        {
            // With receivable 100, the value 80 passes. The values 100, -1 or text that does not
            // parse are rejected.
            if (!decimal.TryParse(bargainValue, out var amount) || amount < 0m || amount >= receivableAmount)
            {
                await AlertDialog.ShowErrorMessage($"议价金额须小于应收{receivableAmount:0.00}");
                return;
            }
            var promotionOrder = PromotionBusiness.NewPromotion(orderObject, _source);
            promotionOrder.BargainPrice = amount;
            // The discount is the receivable minus the target; 100 and 80 give 20.
            promotionOrder.DiscountAmount = receivableAmount - amount;
            // With no reason selected, a fixed default text is used.
            promotionOrder.Reason = selectedReason?.Name ?? "整单议价";
            promotionOrder.Enabled = true;
            // A null auth leaves ModifyUser null.
            promotionOrder.ModifyUser = auth?.WorkerNo;
            PromotionEngine.ApplyOrderPromotion(orderObject, promotionOrder);
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, promotionOrder));
            await Close(DialogResult.Yes);
        }
    }
}
