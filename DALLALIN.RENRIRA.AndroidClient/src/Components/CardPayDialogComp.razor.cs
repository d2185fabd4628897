/*
 * Runs the member-card payment dialog. On open it picks the payment modes allowed for small
 * recharges and applies any member passed in. Search looks up a member, and ApplyMember then picks
 * a card, sets the amount to charge and loads small-recharge offers when the balance is short.
 * Recharge tops up the card, then reloads the member so the same selection runs again against the
 * new balance. Submit checks the amount and balance, asks OnCheckSuccessCallback first, charges
 * the card, hands the result to OnPaySuccessCallback and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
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

    /// <summary>
    /// Amount to charge the card. SelectCard sets it, and Submit checks it against PayAmount and
    /// the card balance.
    /// </summary>
    private decimal PaidAmount { get; set; }

    private bool CanUpdatePaidAmount { get; set; }

    /// <summary>
    /// When true, Recharge skips printing the recharge ticket.
    /// </summary>
    private bool disabledPrintMemberWhenMemberPay;

    private string keyword;

    /// <summary>
    /// Distinct from the keyword field above. Each has its own storage, so setting one leaves the
    /// other unchanged.
    /// </summary>
    private string Keyword { get; set; }

    /// <summary>
    /// Sent as Passwd in the card payment request.
    /// </summary>
    private string Password { get; set; }

    private string KeyInput { get; set; }

    /// <summary>
    /// True only when LoadSmallRecharge found at least one recharge offer for a card whose balance
    /// is short.
    /// </summary>
    private bool IsShowSmallRecharge { get; set; } = false;

    /// <summary>
    /// Sent as IsNoPwd in the card payment request.
    /// </summary>
    private bool IsNp { get; set; } = false;

    /// <summary>
    /// Starts as an empty list rather than null, so it can be enumerated before any data is loaded.
    /// </summary>
    private List<MemberSmallRecharge> SmallRecharges { get; set; } = new List<MemberSmallRecharge>();

    /// <summary>
    /// Starts null, so code that reads it before it is assigned must allow for null.
    /// </summary>
    private MemberSmallRecharge SmallRecharge { get; set; } = null;

    /// <summary>
    /// Payment modes offered for taking the small-recharge money; the filter is set in
    /// OnInitializedAsync.
    /// </summary>
    private List<PayMode> PayModes { get; set; } = new List<PayMode>();

    /// <summary>
    /// Starts null, like SmallRecharge, and needs the same null check before use.
    /// </summary>
    private PayMode PayMode { get; set; } = null;

    /// <summary>
    /// Money received for the recharge. Selecting an offer presets it to that offer's
    /// RechargeAmount.
    /// </summary>
    private decimal RechargePayAmount { get; set; }

    /// <summary>
    /// Snapshot of the change to give back, taken at the start of Recharge.
    /// </summary>
    private decimal RechargeReturnAmount { get; set; }

    /// <summary>
    /// Bonus amount copied from the selected recharge offer.
    /// </summary>
    private decimal GiftAmount { get; set; }

    /// <summary>
    /// Overrides the base dialog flag to true. The name must match the base member exactly,
    /// including its spelling.
    /// </summary>
    protected override bool NeedConfirmInputFoucs => true;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Copied once here; Submit consumes and clears this copy rather than the parameter.
        PayNoNew = PayNo;
        CanUpdatePaidAmount = true;
        // Keeps modes with FrontFlag 1 and IncomeFlag 1, and drops online pay modes and the
        // scan-pay mode. A null cache gives an empty list.
        PayModes = (BusinessDataCache.Cache.PayTypes ?? new List<PayMode>()).FindAll(x => x.FrontFlag == 1 && x.IncomeFlag == 1 && !BusinessConsts.OnLinePays.Contains(x.No) && x.No != BusinessConsts.PAYMODE_CODE_SCANPAY);
        // Null when no mode passes the filter, in which case Recharge stops with an error.
        PayMode = PayModes.FirstOrDefault();
        if (Member != null)
        {
            await ApplyMember(Member);
        }
    }

    /// <summary>
    /// 按手机号（11位）或卡号、会员号查询会员
    /// </summary>
    private async Task Search()
    {
        var keyword = Keyword?.Trim();
        if (string.IsNullOrEmpty(keyword))
        {
            await AlertDialog.ShowErrorMessage("请输入会员的手机号或卡号");
            return;
        }
        // A trimmed keyword of exactly 11 characters is searched as a mobile number; any other
        // length, such as a 6-character code, is searched as a card number.
        var member = await Invoke(() => new MemberApi().QueryMemberInfo(keyword.Length == 11 ? "mobile" : "cardNo", keyword, true));
        if (member != null)
        {
            await ApplyMember(member);
        }
    }

    /// <summary>
    /// 用这个会员：默认卡（已用过的卡除外），支付金额为应付与卡余额中的小的
    /// </summary>
    private async Task ApplyMember(Member member)
    {
        Member = member;
        // Only cards with Status 0 that are not in UsedCardNos can be chosen; a null CardList
        // yields no cards.
        var cards = (member.CardList ?? new List<MemberCard>()).FindAll(x => x.Status == 0 && (UsedCardNos == null || !UsedCardNos.Contains(x.CardNo)));
        // Keeps the card already chosen if it is still eligible; otherwise falls back to the first
        // eligible card, or null when there is none.
        SelectCard(Card != null && cards.Exists(x => x.CardNo == Card.CardNo) ? cards.Find(x => x.CardNo == Card.CardNo) : cards.FirstOrDefault());
        if (OnApplyMemberCallback != null)
        {
            await OnApplyMemberCallback(member);
        }
        // Runs after the card is chosen, because the offer lookup depends on the selected card and
        // its balance.
        await LoadSmallRecharge();
    }

    private void SelectCard(MemberCard card)
    {
        Card = card;
        // The charge is capped by the balance: PayAmount 50 on a card holding 30 gives 30. With no
        // card it is 0.
        PaidAmount = Math.Min(PayAmount, card?.TotalAmount ?? 0m);
    }

    /// <summary>
    /// 卡余额不够应付时，查可选的小额充值
    /// </summary>
    private async Task LoadSmallRecharge()
    {
        IsShowSmallRecharge = false;
        SmallRecharge = null;
        // Also clears any earlier offer. Offers are loaded only when a card exists and its balance
        // is below PayAmount.
        if (Card == null || Card.TotalAmount >= PayAmount)
        {
            return;
        }
        var response = await Invoke(() => new MemberApi().GetMemberSmallRecharge(Card.CardNo, PayAmount));
        // A failed call gives an empty list, which hides the recharge section.
        SmallRecharges = response?.list ?? new List<MemberSmallRecharge>();
        IsShowSmallRecharge = SmallRecharges.Count > 0;
    }

    private void SelectRecharge(MemberSmallRecharge recharge)
    {
        SmallRecharge = recharge;
        GiftAmount = recharge.GiftAmount;
        RechargePayAmount = recharge.RechargeAmount;
    }

    /// <summary>
    /// Change owed on a recharge. For an offer of 100, receiving 120 gives 20; receiving less than
    /// 100, or having no offer, gives 0.
    /// </summary>
    private decimal RechargeReturnAmountValue => SmallRecharge == null || RechargePayAmount < SmallRecharge.RechargeAmount ? 0m : RechargePayAmount - SmallRecharge.RechargeAmount;

    /// <summary>
    /// 小额充值：收下充值款后卡余额增加，重新查会员
    /// </summary>
    private async Task Recharge()
    {
        // Taken before the checks below, so the shown change is updated even when the recharge is
        // refused.
        RechargeReturnAmount = RechargeReturnAmountValue;
        if (PayMode == null)
        {
            await AlertDialog.ShowErrorMessage("请选择付款方式");
            return;
        }
        // Reads SmallRecharge directly, so a recharge offer must already have been selected
        // through SelectRecharge.
        if (RechargePayAmount < SmallRecharge.RechargeAmount)
        {
            await AlertDialog.ShowErrorMessage($"实收金额不能小于充值金额{SmallRecharge.RechargeAmount:0.00}");
            return;
        }
        // Both the recharge and the actual amount are the offer's RechargeAmount; any extra cash
        // received is only the change worked out above.
        var request = new MemberSmallRechargeRequest
        {
            TradeNo = MemberBusiness.Instance.NewTradeNo(),
            CardNo = Card.CardNo,
            RechargeAmount = SmallRecharge.RechargeAmount,
            ActualAmount = SmallRecharge.RechargeAmount,
            GiftAmount = SmallRecharge.GiftAmount,
            PayTypeNo = PayMode.No,
            PayTypeName = PayMode.Name,
            SchemeId = SmallRecharge.SchemeId,
            SchemeDetailId = SmallRecharge.SchemeDetailId,
        };
        var response = await Invoke(() => new MemberApi().MemberCardSmallRecharge(request));
        if (response == null)
        {
            return;
        }
        // If the response has no trade number, the one generated for the request is used.
        response.TradeNo ??= request.TradeNo;
        var order = await MemberBusiness.Instance.SaveCardRechargeOrder(response, request.ActualAmount, PayMode, "小额充值");
        if (!disabledPrintMemberWhenMemberPay)
        {
            await PrintHelper.PrintVipRechargeTicket(PrintTicketEnum.会员卡充值, order);
        }
        // Reloads the member so the new balance is used. ApplyMember then picks the card again,
        // recomputes PaidAmount and hides the offers once the balance covers PayAmount.
        var member = await Invoke(() => MemberBusiness.Instance.ReloadMember(Member.Id));
        if (member != null)
        {
            await ApplyMember(member);
        }
    }

    /// <summary>
    /// 支付：先校验（余额、密码）再扣卡余额，记一笔线上支付流水；成功交回支付结果
    /// </summary>
    public override async Task Submit()
    {
        // A member and a card must be chosen, by Search or by the Member parameter.
        if (Member == null || Card == null)
        {
            await AlertDialog.ShowErrorMessage("请先查询会员");
            return;
        }
        // The charge must be above zero and at most PayAmount: with PayAmount 80, both 0 and 90
        // are refused.
        if (PaidAmount <= 0m || PaidAmount > PayAmount)
        {
            await AlertDialog.ShowErrorMessage($"支付金额须大于0且不大于应付{PayAmount:0.00}");
            return;
        }
        if (PaidAmount > Card.TotalAmount)
        {
            await AlertDialog.ShowErrorMessage($"卡余额不足：{Card.TotalAmount:0.00}");
            return;
        }
        // The trade number is the business number BusNo, and the amount goes through
        // DecimalUtils.Yuan2FenToInt before it is sent.
        var pay = new MemberCardPayEntity
        {
            TradeNo = BusNo,
            MemberId = Member.Id,
            Mobile = Member.Mobile,
            CardNo = Card.CardNo,
            IsNoPwd = IsNp,
            Passwd = Password,
            TotalAmount = DecimalUtils.Yuan2FenToInt(PaidAmount),
            PointValue = PointValue,
        };
        if (OnCheckSuccessCallback != null)
        {
            // Awaited before the card is charged; if it throws, no payment is made.
            await OnCheckSuccessCallback(pay);
        }
        //每次支付一个新的支付单号（调用方给了的先用它）
        var payNo = string.IsNullOrEmpty(PayNoNew) ? await OrderBusiness.Instance.GeneratePayNo() : PayNoNew;
        // Cleared after first use, so a retry after a failed charge gets a freshly generated pay
        // number.
        PayNoNew = null;
        var result = await Invoke(() => MemberBusiness.Instance.MemberCardPay(pay, BusType, payNo));
        // A null result keeps the dialog open so the user can try again.
        if (result == null)
        {
            return;
        }
        if (OnPaySuccessCallback != null)
        {
            await OnPaySuccessCallback(result);
        }
        // The dialog closes only after the success callback has finished.
        await Close(DialogResult.Yes);
    }
}
