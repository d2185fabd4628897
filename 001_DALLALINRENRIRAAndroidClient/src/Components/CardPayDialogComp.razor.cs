using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

/// <summary>
/// 会员卡支付弹窗
/// </summary>
public partial class CardPayDialogComp : BaseDialog<DialogResult>
{
    /// <summary>
    /// 会员
    /// </summary>
    [Parameter]
    public Member Member { get; set; }

    /// <summary>
    /// 会员卡
    /// </summary>
    [Parameter]
    public MemberCard Card { get; set; }

    /// <summary>
    /// 业务类型
    /// </summary>
    [Parameter]
    public OnLinePayBusTypeEnum BusType { get; set; }

    /// <summary>
    /// 业务ID
    /// </summary>
    [Parameter]
    public string BusNo { get; set; }

    /// <summary>
    /// 支付ID
    /// </summary>
    [Parameter]
    public string PayNo { get; set; }

    /// <summary>
    /// 支付金额
    /// </summary>
    [Parameter]
    public decimal PayAmount { get; set; }

    /// <summary>
    /// 未收金额
    /// </summary>
    [Parameter]
    public decimal UnReceivedAmount { get; set; }

    /// <summary>
    /// 积分值（=分数/倍数）
    /// </summary>
    [Parameter]
    public decimal PointValue { get; set; }

    /// <summary>
    /// 使用会员卡编号
    /// </summary>
    [Parameter]
    public List<string> UsedCardNos { get; set; }

    /// <summary>
    /// 教材订单信息
    /// </summary>
    [Parameter]
    public OrderObject Order { get; set; }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    [Parameter]
    public Func<ScanPayResult, Task<OnlinePayQuoteVModel>> OnPaySuccessCallback { get; set; }

    /// <summary>
    /// 验证支付
    /// </summary>
    [Parameter]
    public Func<MemberCardPayEntity, Task> OnCheckSuccessCallback { get; set; }

    /// <summary>
    /// 设置会员手机号回调
    /// </summary>
    [Parameter]
    public Func<Member, Task> OnApplyMemberCallback { get; set; }

    /// <summary>
    /// Kept apart from the PayNo parameter, because Blazor may reassign parameters whenever the
    /// parent renders again.
    /// </summary>
    private string PayNoNew { get; set; }

    private decimal PaidAmount { get; set; }

    private bool CanUpdatePaidAmount { get; set; }

    private bool disabledPrintMemberWhenMemberPay;

    private string keyword;

    /// <summary>
    /// Distinct from the keyword field above. Each has its own storage, so setting one leaves the
    /// other unchanged.
    /// </summary>
    private string Keyword { get; set; }

    private string Password { get; set; }

    private string KeyInput { get; set; }

    private bool IsShowSmallRecharge { get; set; } = false;

    private bool IsNp { get; set; } = false;

    /// <summary>
    /// Starts as an empty list rather than null, so it can be enumerated before any data is loaded.
    /// </summary>
    private List<MemberSmallRecharge> SmallRecharges { get; set; } = new List<MemberSmallRecharge>();

    /// <summary>
    /// Starts null, so code that reads it before it is assigned must allow for null.
    /// </summary>
    private MemberSmallRecharge SmallRecharge { get; set; } = null;

    private List<PayMode> PayModes { get; set; } = new List<PayMode>();

    /// <summary>
    /// Starts null, like SmallRecharge, and needs the same null check before use.
    /// </summary>
    private PayMode PayMode { get; set; } = null;

    private decimal RechargePayAmount { get; set; }

    private decimal RechargeReturnAmount { get; set; }

    private decimal GiftAmount { get; set; }

    /// <summary>
    /// Overrides the base dialog flag to true. The name must match the base member exactly,
    /// including its spelling.
    /// </summary>
    protected override bool NeedConfirmInputFoucs => true;
}
