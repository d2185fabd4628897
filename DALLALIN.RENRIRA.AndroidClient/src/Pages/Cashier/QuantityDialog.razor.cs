/*
 * Quantity entry dialog. It checks the entered quantity, or weight when WeightFlag is 1, hands the
 * parsed value to OnAcceptClick and closes with Yes. Cancel notifies OnCancelClick and closes with
 * No.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class QuantityDialog : BaseDialog<DialogResult>
    {

        bool disable = false;
        string _quantity;

        int _weightFlag;

        EventCallback<decimal> OnAcceptClickEvent; [Parameter] public EventCallback<decimal> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        [Parameter]
        public string Quantity { get => _quantity; set => _quantity = value; }

        [Parameter]
        public int WeightFlag { get => _weightFlag; set => _weightFlag = value; }


         
        [Parameter] public EventCallback OnCancelClick { get; set; }

        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 确认：数量（称重商品为重量）须大于0
        /// </summary>
        public override async Task Submit()
        {
            // Any value above 0 is accepted, fractions included; only the error text differs for
            // weighed items.
            if (!decimal.TryParse(_quantity, out var quantity) || quantity <= 0m)
            {
                await AlertDialog.ShowErrorMessage(_weightFlag == 1 ? "请输入大于0的重量" : "请输入大于0的数量");
                return;
            }
            // Set before the callback and never cleared, so it stays true while the dialog closes.
            disable = true;
            await OnAcceptClick.InvokeAsync(quantity);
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
