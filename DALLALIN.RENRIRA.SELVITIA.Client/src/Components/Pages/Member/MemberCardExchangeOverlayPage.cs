/*
 * Lets a member's card be swapped for a new card number in an overlay page, then confirms the
 * result in a dialog. On initialization the page copies the current card number into an exchange
 * request. The form binds an optional password and the required new card number. The confirm
 * button runs OnEnter, which encrypts any typed password, sends the request through MemberService,
 * replaces Card with the returned card and passes it to the parent through CardChanged. Its second
 * delegate then opens MemberCardExchangeSuccessDialog with the member and that card and closes the
 * page.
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
/// 换卡
/// </summary>
public class MemberCardExchangeOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// 样式作用域
    /// </summary>
    private const string CssScope = "b-1rrappjl4b";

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
    /// 会员卡变更
    /// </summary>
    [Parameter]
    public EventCallback<MemberCardExtendVModel> CardChanged { get; set; }

    /// <summary>
    /// 当前请求
    /// </summary>
    private MemberCardExchangeRequest Request { get; set; } = new MemberCardExchangeRequest();

    /// <summary>
    /// 原卡密码
    /// </summary>
    private string Password { get; set; } = string.Empty;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    protected override Task OnInitializedAsync()
    {
        // The request is keyed by the raw cardNo, while the page displays displayCardNo; only
        // newCardNo and the optional password are filled in later, by the form and by OnEnter.
        Request.cardNo = Card.cardNo;
        // Starting from an empty string means a blank password box sends an empty string rather
        // than an encrypted value, because OnEnter only overwrites this field when Password has
        // text.
        Request.password = string.Empty;

        return base.OnInitializedAsync();
    }

    /// <summary>
    /// 确定
    /// </summary>
    /// <returns></returns>
    protected override async Task OnEnter()
    {
        // The first delegate does the exchange and the second shows the result; an exception
        // raised in the first, including one from ThrowMsgExIF, stops it before the service call
        // and before CardChanged is raised.
        await InvokeInLoading(
            async () =>
            {
                // The new card number is checked before anything is encrypted or sent, so a null
                // or empty value never reaches the service; the old card number is already in the
                // request from initialization.
                ThrowMsgExIF(Request.newCardNo.IsNullOrEmpty(), "请输入新卡号");

                // The password is optional and is encrypted with DesUtils only when typed; a blank
                // box leaves Request.password as it was, which on the first attempt is the empty
                // string set at initialization.
                if(!Password.IsNullOrEmpty())
                    Request.password = DesUtils.EncryptString(Password);

                // The service's result replaces the Card parameter, so the success dialog and any
                // later render of this page show the returned card rather than the one passed in.
                Card = await MemberService.MemberCardExchange(Request);
                // Raised after Card is reassigned so the parent receives the new card; when no
                // handler is bound, invoking the default EventCallback does nothing.
                await CardChanged.InvokeAsync(Card);
            },
            async () =>
            {
                // Parameters are keyed with nameof so they keep matching the dialog's Member and
                // Card properties; Card here is already the card returned by the exchange.
                await OverlayCompService.ShowDialogAsync<MemberCardExchangeSuccessDialog>(new Dictionary<string, object>
                {
                    { nameof(MemberCardExchangeSuccessDialog.Member), Member },
                    { nameof(MemberCardExchangeSuccessDialog.Card), Card },
                }, true);

                // The page closes only after the dialog call has been awaited, and passes true,
                // unlike the back button, which calls Close() with no argument.
                await Close(true);
            }
        );
    }

    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The page is wrapped in OverlayPageLayoutComp with BuildPageContent as its ChildContent
        // fragment; sequence numbers are fixed literals so the renderer can match each position
        // between renders.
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
        builder.AddAttribute(3, "class", "replace-page");
        // Adds the CssScope name as a bare attribute; scoped styles match elements by it, which is
        // why every element here and the literal markup strings below carry the same value.
        builder.AddAttribute(4, CssScope);

        // 头部
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "replace-page__header");
        builder.AddAttribute(7, CssScope);
        builder.OpenComponent<NavBarComp>(8);
        // Going back closes the overlay without running OnEnter, so no request is sent.
        builder.AddComponentParameter(9, "OnGoBack", new Func<Task>(async () => await Close()));
        builder.AddComponentParameter(10, "Title", "换卡");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\n        ");

        // 内容
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "replace-page__content");
        builder.AddAttribute(14, CssScope);

        // 会员卡信息
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "member-card");
        builder.AddAttribute(17, CssScope);
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "member-card__name");
        builder.AddAttribute(20, CssScope);
        // The summary reads Member and Card directly; once an exchange succeeds, Card holds the
        // returned card, so the number and balance come from the new card.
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
        // The scope attribute is written into this static markup as literal text, so it has to be
        // changed together with CssScope or these labels lose their styles.
        builder.AddMarkupContent(34, "<label class=\"member-card__stat-label\" b-1rrappjl4b>余额</label>\n                        ");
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
        builder.AddMarkupContent(43, "<label class=\"member-card__stat-label\" b-1rrappjl4b>积分</label>\n                        ");
        builder.OpenElement(44, "span");
        builder.AddAttribute(45, "class", "member-card__stat-value");
        builder.AddAttribute(46, CssScope);
        // Points and coupon count come from Member, while the balance above comes from Card.
        builder.AddContent(47, Member.totalPoint);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n                    ");
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "member-card__stat");
        builder.AddAttribute(51, CssScope);
        builder.AddMarkupContent(52, "<label class=\"member-card__stat-label\" b-1rrappjl4b>优惠券</label>\n                        ");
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
        builder.AddAttribute(59, "class", "replace-form");
        builder.AddAttribute(60, CssScope);

        // 密码
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "replace-form__field");
        builder.AddAttribute(63, CssScope);
        builder.AddMarkupContent(64, "<div class=\"replace-form__label\" b-1rrappjl4b>密码</div>\n                    ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "replace-form__control");
        builder.AddAttribute(67, CssScope);
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "replace-form__input");
        builder.AddAttribute(70, CssScope);
        builder.OpenElement(71, "input");
        builder.AddAttribute(72, "type", "password");
        builder.AddAttribute(73, "placeholder", "请输入密码");
        // Two-way binding written out by hand: the value is formatted from Password, and the
        // onchange binder writes the text back, so Password changes when the input's change event
        // fires, not on each keystroke.
        builder.AddAttribute(74, "value", BindConverter.FormatValue(Password));
        builder.AddAttribute(75, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Password = value), Password));
        // Marks the preceding onchange handler as the updater of the value attribute, so the
        // renderer keeps the input's DOM value in step with Password.
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(76, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(77, "\n                ");

        // 新卡号
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "replace-form__field");
        builder.AddAttribute(80, CssScope);
        builder.AddMarkupContent(81, "<div class=\"replace-form__label\" b-1rrappjl4b>新卡号</div>\n                    ");
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "replace-form__control");
        builder.AddAttribute(84, CssScope);
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "replace-form__input");
        builder.AddAttribute(87, CssScope);
        builder.OpenElement(88, "input");
        builder.AddAttribute(89, "placeholder", "请输入新卡号");
        builder.AddAttribute(90, "value", BindConverter.FormatValue(Request.newCardNo));
        // Same binding as the password box, but it writes straight into Request.newCardNo, the
        // field OnEnter checks for null or empty.
        builder.AddAttribute(91, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Request.newCardNo = value), Request.newCardNo));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(92, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(93, "\n        ");

        // 底部
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "replace-page__footer");
        builder.AddAttribute(96, CssScope);
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "m-action-bar");
        builder.AddAttribute(99, CssScope);
        builder.OpenElement(100, "button");
        builder.AddAttribute(101, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The callback is created with this page as receiver, so the page re-renders after OnEnter
        // finishes.
        builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
        builder.AddAttribute(103, CssScope);
        builder.AddMarkupContent(104, "确定");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>
/// 卡片替换成功提示
/// </summary>
public class MemberCardExchangeSuccessDialog : CommonConfirmDialog
{
    /// <summary>
    /// 样式作用域
    /// </summary>
    private const string CssScope = "b-0r7mym2pa0";

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    protected override async Task OnInitializedAsync()
    {
        // Hides the header and the confirm button and relabels the cancel button, leaving one
        // button; these are assigned before the base initialization is awaited.
        ShowHeader = false;
        ShowConfirmBtn = false;
        CancelBtnText = "确定";
        // The fragment reads Member and Card when it renders, not at this assignment, so it shows
        // whatever the parameters hold at that time.
        ChildContent = CustomChildContent;

        await base.OnInitializedAsync();
    }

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
    /// Renders only what GetContent() returns; the dialog adds no markup of its own around it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, GetContent());
    }

    /// <summary>
    /// 成功提示内容
    /// </summary>
    private RenderFragment CustomChildContent
    {
        // Each read builds a new delegate that captures this dialog, so its values come from the
        // dialog's current properties.
        get
        {
            return builder =>
            {
                // Sequence numbers restart at 1 because the fragment renders as its own region;
                // they must stay constant for each position.
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "b-mas-result");
                builder.AddAttribute(3, CssScope);
                // The header is fixed markup with the scope attribute written inline, so it must
                // follow CssScope by hand.
                builder.AddMarkupContent(4, "<div class=\"b-mas-result__header\" b-0r7mym2pa0><img class=\"b-mas-result__icon\" src=\"/images/result/success.png\" b-0r7mym2pa0>\n            <div class=\"b-mas-result__title\" b-0r7mym2pa0>换卡成功</div></div>\n        ");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "b-mas-result__content");
                builder.AddAttribute(7, CssScope);
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "b-mas-result__info");
                builder.AddAttribute(10, CssScope);

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "b-mas-result__info-item");
                builder.AddAttribute(13, CssScope);
                builder.AddMarkupContent(14, "<div class=\"b-mas-result__label\" b-0r7mym2pa0>会员</div>\n                    ");
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "b-mas-result__value");
                builder.AddAttribute(17, CssScope);
                builder.AddContent(18, Member.name);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n                ");

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "b-mas-result__info-item");
                builder.AddAttribute(22, CssScope);
                builder.AddMarkupContent(23, "<div class=\"b-mas-result__label\" b-0r7mym2pa0>会员新卡号</div>\n                    ");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "b-mas-result__value");
                builder.AddAttribute(26, CssScope);
                // Card is the one passed by the exchange page after MemberCardExchange returned,
                // so this is the new card number.
                builder.AddContent(27, Card.displayCardNo);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(28, "\n                ");

                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "b-mas-result__info-item");
                builder.AddAttribute(31, CssScope);
                builder.AddMarkupContent(32, "<div class=\"b-mas-result__label\" b-0r7mym2pa0>卡余额</div>\n                    ");
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "b-mas-result__value b-mas-result__value--amount");
                builder.AddAttribute(35, CssScope);
                // The balance is the new card's totalAmount, shown with an extra modifier class
                // for amounts.
                builder.AddContent(36, Card.totalAmount);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            };
        }
    }
}
