/*
 * Takes the cash a cashier received, shows the change as the amount is typed, and on confirm
 * checks the amount and the change limit before handing the received amount to OnSuccess and
 * closing with Yes.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Components;
/// <summary>
/// 现金支付弹窗
/// </summary>
public partial class CashPayDialogComp: BaseDialog<BootstrapBlazor.Components.DialogResult>
{
    /// <summary>
    /// 应收金额
    /// </summary>
    [Parameter]
    public decimal PayAmount { get; set; }

    /// <summary>
    /// 点击确定事件
    /// </summary>
    [Parameter]
    public Func<decimal, Task> OnSuccess { get; set; }

    /// <summary>
    /// Raw text as the user typed it.
    /// </summary>
    private string ActaulAmountValue { get; set; }
    /// <summary>
    /// Nullable, so an amount not yet entered stays distinct from an entered amount of zero.
    /// </summary>
    private decimal? ActualAmount { get; set; }
    /// <summary>
    /// Change to give back; never below 0.
    /// </summary>
    private decimal ChangeAmount { get; set; }

    /// <summary>
    /// 输入实收金额，算出找零
    /// </summary>
    private void OnAmountChanged(string value)
    {
        ActaulAmountValue = value;
        // Text that cannot be parsed gives null, which Submit reports as nothing entered.
        ActualAmount = decimal.TryParse(value, out var amount) ? amount : null;
        // With PayAmount 37.5 and 50 received, change is 12.5. A null or smaller amount makes the
        // comparison false, giving 0.
        ChangeAmount = ActualAmount > PayAmount ? ActualAmount.Value - PayAmount : 0m;
    }

    /// <summary>
    /// 确定：实收不能少于应收；找零大于100元须设置允许
    /// </summary>
    public override async Task Submit()
    {
        if (ActualAmount == null)
        {
            await AlertDialog.ShowErrorMessage("请输入实收金额");
            return;
        }
        if (ActualAmount < PayAmount)
        {
            await AlertDialog.ShowErrorMessage($"实收金额不能小于应收金额{PayAmount:0.00}");
            return;
        }
        // Change above 100 is refused unless the global config allows it.
        if (ChangeAmount > 100m && !BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.CHECKOUT_ALLOW_CHANGE_AMOUNT_GT_100))
        {
            await AlertDialog.ShowErrorMessage("找零不能大于100元");
            return;
        }
        if (OnSuccess != null)
        {
            await OnSuccess(ActualAmount.Value);
        }
        await Close(BootstrapBlazor.Components.DialogResult.Yes);
    }
}
