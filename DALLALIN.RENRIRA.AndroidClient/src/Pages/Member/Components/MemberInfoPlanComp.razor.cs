/*
 * Panel of member actions. Each action opens a dialog through Open with the current Member and
 * Card; when the dialog returns Yes, Open reloads the member, chooses the card to show and pushes
 * both back through MemberChanged and CardChanged. OpenModule maps five module codes to actions,
 * and any other code does nothing.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class MemberInfoPlanComp : BaseComponent
{
    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }



    [Parameter]
    public MemberCard Card { get; set; } = new();

    [Parameter]
    public EventCallback<MemberCard> CardChanged { get; set; }

    [Parameter]
    public bool ShowBtn { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// 打开会员的一个业务（由模块编码进入会员页时）
    /// </summary>
    public Task OpenModule(ModuleKeyCode module)
    {
        // Only these five actions can be reached through a module code; unknown codes return a
        // completed task.
        return module switch
        {
            ModuleKeyCode.CARD_AMOUNT_CHANGE => Recharge(),
            ModuleKeyCode.MEMBER_INTEGRAL_ADJUST => AdjustPoint(),
            ModuleKeyCode.MEMBER_INTEGRAL_CONVERT => ExchangeAmount(),
            ModuleKeyCode.MEMBER_TIMES_RECHARGE => RechargeTimes(),
            ModuleKeyCode.MEMBER_TIMES_CONSUME => ConsumeTimes(),
            _ => Task.CompletedTask,
        };
    }

    private Task Recharge() => Open<CardRechargeDialog>("会员充值");

    private Task AdjustPoint() => Open<PointAdjustDialog>("积分调整");

    private Task ExchangeAmount() => Open<PointExchangeAmountDialog>("积分兑换储值");

    private Task RechargeTimes() => Open<MemberRechargeTimesDialog>("计次充值");

    private Task ConsumeTimes() => Open<MemberConsumeTimesDialog>("计次消费");

    private Task RefundTimes() => Open<MemberRefundTimesDialog>("计次退次");

    /// <summary>
    /// A card with Status 1 gets the unlock title; any other status gets the report-loss title.
    /// </summary>
    private Task ManageCard() => Open<CardManagerDialog>(Card.Status == 1 ? "会员卡解挂" : "会员卡挂失");

    private Task EditPassword() => Open<MemberEditPwdDialog>("修改会员密码");

    private Task BuyPlus() => Open<BuyPlusMemberDialog>("购买PLUS会员");

    /// <summary>
    /// 换卡：换好后选中新卡
    /// </summary>
    private Task ExchangeCard()
    {
        // Filled by the dialog's CardChanged callback and read by Open after the dialog closes; if
        // the callback never fires, it stays null and the current card number is used.
        string? newCardNo = null;
        return Open<CardExchangeDialog>("换卡", new()
        {
            { nameof(CardExchangeDialog.CardChanged), EventCallback.Factory.Create<MemberCard>(this, card => newCardNo = card.CardNo) }
        }, () => newCardNo);
    }

    /// <summary>
    /// 退卡：先查可退金额，再打开退卡
    /// </summary>
    private async Task RefundCard()
    {
        // A null result ends the action without a message; a card is refundable only when IsCancel
        // is exactly 1.
        var data = await Invoke(() => new MemberApi().QueryMemberCardRefund(Card.CardNo));
        if (data == null)
        {
            return;
        }
        if (data.IsCancel != 1)
        {
            await AlertDialog.ShowErrorMessage("该卡不能退卡");
            return;
        }
        await Open<CardRefundDialog>("会员退卡", new() { { nameof(CardRefundDialog.Data), data } });
    }

    /// <summary>
    /// 打开会员业务弹窗（带会员与卡），办好后重新查询会员，刷新余额、积分与卡
    /// </summary>
    private async Task Open<TDialog>(string title, Dictionary<string, object>? parameters = null, Func<string?>? selectCardNo = null) where TDialog : BaseDialog<BootstrapBlazor.Components.DialogResult>
    {
        // Member and Card are always written last, so any entries a caller passes under those keys
        // are replaced.
        parameters ??= new();
        parameters["Member"] = Member;
        parameters["Card"] = Card;
        var result = await AlertDialog.ShowDialog<TDialog, BootstrapBlazor.Components.DialogResult>(new DialogCompOption { Title = title, ComponentParamters = parameters });
        // Any result other than Yes, such as a cancel, leaves the member and card as they were.
        if (result != BootstrapBlazor.Components.DialogResult.Yes)
        {
            return;
        }
        // If the reload returns null, the old member and card stay in place and no change event is
        // raised.
        var member = await Invoke(() => MemberBusiness.Instance.ReloadMember(Member.Id));
        if (member == null)
        {
            return;
        }
        // The card is chosen in this order: the selected card number found in the reloaded card
        // list, then the member's DefaultCard, then the previous Card.
        var cardNo = selectCardNo?.Invoke() ?? Card.CardNo;
        // 先取好新的会员与卡再交给调用方：调用方收到会员后重绘，会用它原来的卡覆盖这里的参数
        var card = member.CardList?.FirstOrDefault(x => x.CardNo == cardNo) ?? member.DefaultCard ?? Card;
        // The chosen card becomes the member's DefaultCard, so the member passed to the caller
        // already carries it.
        member.DefaultCard = card;
        Member = member;
        Card = card;
        await MemberChanged.InvokeAsync(member);
        await CardChanged.InvokeAsync(card);
    }
}
