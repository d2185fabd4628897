/*
 * Runs one card-management action on a member's card, chosen by the CardManageType parameter:
 * reporting loss, unfreezing, cancelling, activating or freezing. Initialization fills a request
 * with the card number and the action's integer value and takes the page title from the action's
 * description. OnEnter encrypts any typed password, sends the request through MemberService, then
 * sets Card.status to the status GetCardStatus maps the action to. Its second delegate shows a
 * success alert built from the title and closes the page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

/// <summary>
/// 卡管理
/// </summary>
public class MemberCardManageOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// 样式作用域
    /// </summary>
    private const string CssScope = "b-60vlytp3kf";

    /// <summary>
    /// 会员服务
    /// </summary>
    [Inject]
    private MemberService MemberService { get; set; }

    /// <summary>
    /// 会员
    /// </summary>
    [Parameter]
    public MemberExtendVModel Member { get; set; }

    /// <summary>
    /// 会员卡
    /// </summary>
    [Parameter]
    public MemberCardExtendVModel Card { get; set; }

    /// <summary>
    /// 管理类型
    /// </summary>
    [Parameter]
    public CardManageType CardManageType { get; set; }

    /// <summary>
    /// 当前请求
    /// </summary>
    private MemberCardManageReqeust Request { get; set; } = new MemberCardManageReqeust();

    /// <summary>
    /// 钱包密码
    /// </summary>
    private string Password { get; set; } = string.Empty;

    /// <summary>
    /// 标题
    /// </summary>
    private string Title { get; set; } = "会员管理";

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    protected override Task OnInitializedAsync()
    {
        Request.cardNo = Card.cardNo;
        // The action is sent as the enum's underlying integer, so renumbering CardManageType
        // changes what the service receives.
        Request.sign = (int)CardManageType;
        // Stays empty unless a password is typed, because OnEnter only overwrites it when Password
        // has text.
        Request.cardPwd = string.Empty;
        // Replaces the default title with the action's description; the same Title feeds the nav
        // bar and the success message.
        Title = MarkAttribute.GetDescription(CardManageType);

        return base.OnInitializedAsync();
    }

    /// <summary>
    /// 确定
    /// </summary>
    /// <returns></returns>
    protected override async Task OnEnter()
    {
        await InvokeInLoading(
            async () =>
            {
                // The password is optional and is encrypted with DesUtils only when typed; a blank
                // box leaves cardPwd as it was.
                if(!Password.IsNullOrEmpty())
                    Request.cardPwd = DesUtils.EncryptString(Password);

                // The call's result is not kept; the card's new status is worked out locally
                // rather than read back from the service.
                await MemberService.MemberCardManage(Request);
                // Set only after the service call returns; for an unmapped type, GetCardStatus
                // throws here, after the request has already been sent.
                Card.status = (int)GetCardStatus();
            },
            async () =>
            {
                // The message is Title followed by 成功, so it names the action that was run.
                await Alert(new()
                {
                    Message = $"{Title}成功",
                    Type = DialogType.OperationSuccess,
                });

                // The page closes only after the alert call has been awaited, passing true.
                await Close(true);
            }
        );
    }

    /// <summary>
    /// 获取卡片的操作状态
    /// </summary>
    /// <returns></returns>
    private MemberCardStatus GetCardStatus()
    {
        // Maps each action to the card's status after it: unfreezing and activation both end at
        // Normal, and any other value throws a MessageException.
        return CardManageType switch
        {
            CardManageType.CardReportLoss => MemberCardStatus.Reported_Loss,
            CardManageType.CardLossUnfreezing => MemberCardStatus.Normal,
            CardManageType.CardLogOff => MemberCardStatus.Cancelled,
            CardManageType.CardActivation => MemberCardStatus.Normal,
            CardManageType.冻结 => MemberCardStatus.冻结,
            _ => throw MessageException.GetException("未知卡管理类型"),
        };
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The page is wrapped in OverlayPageLayoutComp with BuildPageContent as its ChildContent;
        // sequence numbers are fixed literals so positions can be matched between renders.
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// 页面内容
    /// </summary>
    /// <param name="builder"></param>
    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "manage-page");
        // The bare CssScope attribute lets scoped styles match this element; the literal markup
        // strings below carry the same value and must change with it.
        builder.AddAttribute(4, CssScope);

        // 头部
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "manage-page__header");
        builder.AddAttribute(7, CssScope);
        builder.OpenComponent<NavBarComp>(8);
        builder.AddComponentParameter(9, "Title", Title);
        // Going back runs OnEsc rather than Close, and sends no request.
        builder.AddComponentParameter(10, "OnGoBack", new Func<Task>(async () => await OnEsc()));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\n        ");

        // 内容
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "manage-page__content");
        builder.AddAttribute(14, CssScope);

        // 会员卡信息
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "member-card");
        builder.AddAttribute(17, CssScope);
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "member-card__name");
        builder.AddAttribute(20, CssScope);
        // The summary shows the card as passed in; its status, the only field OnEnter changes, is
        // not displayed.
        builder.AddContent(21, Member.name);
        builder.CloseElement();
        builder.AddMarkupContent(22, "\n                ");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "member-card__no");
        builder.AddAttribute(25, CssScope);
        builder.AddContent(26, Card.displayCardNo);
        builder.CloseElement();
        builder.AddMarkupContent(27, "\n                ");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "member-card__stats");
        builder.AddAttribute(30, CssScope);
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "member-card__stat");
        builder.AddAttribute(33, CssScope);
        builder.AddMarkupContent(34, "<label class=\"member-card__stat-label\" b-60vlytp3kf>余额</label>\n                        ");
        builder.OpenElement(35, "span");
        builder.AddAttribute(36, "class", "member-card__stat-value");
        builder.AddAttribute(37, CssScope);
        builder.AddContent(38, Card.totalAmount);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(39, "\n                    ");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "member-card__stat");
        builder.AddAttribute(42, CssScope);
        builder.AddMarkupContent(43, "<label class=\"member-card__stat-label\" b-60vlytp3kf>积分</label>\n                        ");
        builder.OpenElement(44, "span");
        builder.AddAttribute(45, "class", "member-card__stat-value");
        builder.AddAttribute(46, CssScope);
        builder.AddContent(47, Member.totalPoint);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n                    ");
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "member-card__stat");
        builder.AddAttribute(51, CssScope);
        builder.AddMarkupContent(52, "<label class=\"member-card__stat-label\" b-60vlytp3kf>优惠券</label>\n                        ");
        builder.OpenElement(53, "span");
        builder.AddAttribute(54, "class", "member-card__stat-value");
        builder.AddAttribute(55, CssScope);
        builder.AddContent(56, Member.couponCount);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(57, "\n            ");

        // 表单
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "manage-form");
        builder.AddAttribute(60, CssScope);
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "manage-form__field");
        builder.AddAttribute(63, CssScope);
        builder.AddMarkupContent(64, "<div class=\"manage-form__label\" b-60vlytp3kf>密码</div>\n                    ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "manage-form__control");
        builder.AddAttribute(67, CssScope);
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "manage-form__input");
        builder.AddAttribute(70, CssScope);
        builder.OpenElement(71, "input");
        builder.AddAttribute(72, "type", "password");
        builder.AddAttribute(73, "placeholder", "请输入密码");
        // Hand-written two-way binding: the value comes from Password, and the onchange binder
        // writes it back when the input's change event fires.
        builder.AddAttribute(74, "value", BindConverter.FormatValue(Password));
        builder.AddAttribute(75, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Password = value), Password));
        // Marks the onchange handler as the updater of the value attribute, so the DOM value stays
        // in step with Password.
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(76, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(77, "\n        ");

        // 底部
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "manage-page__footer");
        builder.AddAttribute(80, CssScope);
        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "m-action-bar");
        builder.AddAttribute(83, CssScope);
        builder.OpenElement(84, "button");
        builder.AddAttribute(85, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The callback has this page as receiver, so the page re-renders after OnEnter finishes.
        builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
        builder.AddAttribute(87, CssScope);
        builder.AddMarkupContent(88, "确定");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
