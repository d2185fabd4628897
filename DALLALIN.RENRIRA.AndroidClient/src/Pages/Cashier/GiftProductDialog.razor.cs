/*
 * Gift dialog for an order line. On open it loads the gift reasons and proposes the line's
 * quantity minus its refunded quantity. On submit it passes the chosen quantity and reason to
 * OnAcceptClick as a tuple and closes. The dialog itself does not change the OrderItem.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using Microsoft.AspNetCore.Components;


using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class GiftProductDialog : BaseDialog<DialogResult>
    {
        BaseParameter selectedReason;

        List<BaseParameter> resonDataSource;

        Components.ReasonControl reason;
        OrderItem _orderItem;

        EventCallback<Tuple<decimal,string>> OnAcceptClickEvent; [Parameter] public EventCallback<Tuple<decimal, string>> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
        [Parameter] public EventCallback OnCancelClick { get; set; }
        [Parameter] public OrderItem OrderItem { get => _orderItem; set => _orderItem = value; }
        protected override bool EnabledShortcutKey => true;

        private string giftQuantity;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            resonDataSource = BusinessDataCache.Cache.GetDetailReason("gift_reason");
            // Formatted with up to three decimals, so 5 - 2 gives "3" and 2.5 - 0 gives "2.5".
            giftQuantity = (_orderItem.Quantity - _orderItem.RefundQuantity).ToString("0.###");
        }

        /// <summary>
        /// 确认：赠送数量（不超过明细数量）与原因
        /// </summary>
        public override async Task Submit()
        {
            // The accepted range is greater than 0 up to the line's Quantity. Text that does not
            // parse fails as well.
            if (!decimal.TryParse(giftQuantity, out var quantity) || quantity <= 0m || quantity > _orderItem.Quantity)
            {
                await AlertDialog.ShowErrorMessage($"赠送数量须大于0且不超过{_orderItem.Quantity:0.###}");
                return;
            }
            // The reason name falls back to a fixed default label when none is picked.
            await OnAcceptClickEvent.InvokeAsync(new Tuple<decimal, string>(quantity, selectedReason?.Name ?? "赠送"));
            await Close(DialogResult.Yes);
        }

        /// <summary>
        /// Notifies OnCancelClick before closing with No.
        /// </summary>
        private async Task Cancel()
        {
            await OnCancelClick.InvokeAsync();
            await Close(DialogResult.No);
        }
    }
}
