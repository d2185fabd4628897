/*
 * Edits the deposit quantity of one order line: OnInitialized seeds value from orderItem.Quantity,
 * and Submit accepts value only when it is above 0 and no more than that quantity, passes it back
 * through OnAcceptClick as a decimal, then closes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public partial class DepositForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        [Parameter]
        public OrderItem orderItem { get; set; }

        /// <summary>
        /// Both numbers start at zero until they are assigned.
        /// </summary>
        decimal quantity;

        decimal value;

        string productName;

        /// <summary>
        /// 寄存数量默认为购买数量
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            productName = $"{orderItem.ProductName} {orderItem.SpecName}";
            quantity = orderItem.Quantity;
            value = quantity;
        }

        /// <summary>
        /// 寄存数量须大于0且不超过购买数量，经 OnAcceptClick 交回
        /// </summary>
        public override async Task Submit()
        {
            // With a purchased quantity of 3, the values 0 and 3.5 are rejected and 2.5 passes.
            if (value <= 0 || value > quantity)
            {
                await AlertDialog.ShowErrorMessage($"寄存数量应大于0且不超过购买数量{quantity:0.##}");
                return;
            }
            // The callback is awaited before Close, so the caller has applied the new quantity
            // before the dialog closes.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, value));
            await Close(DialogResult.Yes);
        }
    }
}
