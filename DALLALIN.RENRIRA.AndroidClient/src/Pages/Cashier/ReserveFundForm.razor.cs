/*
 * Edits the reserve cash of the current shift. The current amount is shown on open, and the new
 * one is stored on BusinessConsts.Shift and saved through OrderBusiness.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ReserveFundForm : BaseDialog<DialogResult>
    {
        string amount;

        protected override bool EnabledShortcutKey => true;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Shows 0.00 when there is no shift.
            amount = (BusinessConsts.Shift?.Imprest ?? 0m).ToString("0.00");
        }

        /// <summary>
        /// 备用金记在当前班次上，交班时计入钱箱的现金
        /// </summary>
        public override async Task Submit()
        {
            // Zero is allowed; negative or unparseable text is rejected.
            if (!decimal.TryParse(amount, out var value) || value < 0m)
            {
                await AlertDialog.ShowErrorMessage("请输入备用金金额");
                return;
            }
            if (BusinessConsts.Shift == null)
            {
                await AlertDialog.ShowErrorMessage("没有班次");
                return;
            }
            // The shared shift object is changed in place before it is persisted.
            BusinessConsts.Shift.Imprest = value;
            await Invoke(() => OrderBusiness.Instance.Update(BusinessConsts.Shift));
            await Close(DialogResult.Yes);
        }
    }
}
