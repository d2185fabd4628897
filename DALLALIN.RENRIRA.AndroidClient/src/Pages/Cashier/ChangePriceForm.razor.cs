/*
 * A dialog for entering a new unit price as text. Submit accepts the price only if it parses to a
 * decimal of zero or more, passes the value rounded by OrderBusiness.ToRound to OnAcceptClick, and
 * closes with Yes. Cancel notifies OnCancelClick and closes with No.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ChangePriceForm : BaseDialog<DialogResult>
    {
        /// <summary>
        /// The price arrives as text, but OnAcceptClick hands a decimal back to the caller.
        /// </summary>
        [Parameter]public string Price { get; set; }
        [Parameter]public EventCallback<decimal> OnAcceptClick { get;set; }
        [Parameter]public EventCallback OnCancelClick { get; set; }

        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 确认：新的单价不能小于0
        /// </summary>
        public override async Task Submit()
        {
            // A failed parse and a negative value show the same error and leave the dialog open.
            // For example, "abc" and "-1" are rejected, while "0" is accepted.
            if (!decimal.TryParse(Price, out var price) || price < 0m)
            {
                await AlertDialog.ShowErrorMessage("请输入正确的价格");
                return;
            }
            // The parent's callback is awaited before Close, so it receives the rounded price
            // while this dialog is still open.
            await OnAcceptClick.InvokeAsync(OrderBusiness.ToRound(price));
            await Close(DialogResult.Yes);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private async Task Cancel()
        {
            await OnCancelClick.InvokeAsync();
            await Close(DialogResult.No);
        }
    }
}
