using Microsoft.AspNetCore.Components;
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

    private string ActaulAmountValue { get; set; }
    /// <summary>
    /// Nullable, so an amount not yet entered stays distinct from an entered amount of zero.
    /// </summary>
    private decimal? ActualAmount { get; set; }
    private decimal ChangeAmount { get; set; }
}
