/*
 * Renders a Blazor page for one member and their card, with a menu of card operations.
 * OnInitializedAsync takes the selected member card from MemberService, checks that both member
 * and card are present, then loads the card's type by its cardTypeId. The menu handlers all share
 * one pattern: check IsLoadSuccess and the card status, open an overlay through OverlayCompService
 * with parameters from the page's fields, and call StateHasChanged when the overlay returns true.
 * The markup is built by hand in BuildRenderTree, and each helper opens its own region so that its
 * sequence numbers can start again at 0. The same status rules drive both the disabled CSS classes
 * in the menu and the early returns in the handlers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;


namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

[Layout(typeof(Layout.NormalLayout))]
[Route("/member/detail")]
public class MemberDetailPage : BasePage
{
    /// <summary>
    /// Added as a value-less attribute to every element built through the builder, and written into
    /// every raw markup string too, so all elements carry the same scope marker for the page's
    /// scoped styles.
    /// </summary>
    const string CssScope = "b-hnlo7pz0g0";

    /// <summary>
    /// Provides the cached selected member card and the refund information that RefundCard loads.
    /// </summary>
    [Inject] MemberService MemberService { get; set; } = null!;
    /// <summary>
    /// Used only once, during initialization, to look up the card type of the loaded card.
    /// </summary>
    [Inject] BaseDataService BaseDataService { get; set; } = null!;

    /// <summary>
    /// These start as empty instances rather than null so that any render that runs before
    /// initialization ends, or after it fails, can read their members without null checks.
    /// </summary>
    MemberExtendVModel Member { get; set; } = new();
    MemberCardExtendVModel Card { get; set; } = new();
    MemberCardTypeVModel CardType { get; set; } = new();
    List<MemberTagVModel> Tags { get; set; } = new();

    /// <summary>
    /// Blazor may render while this method waits at its awaits, and that render uses the default
    /// field values until the assignments below run.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // IsLoadSuccess receives the bool that Invoke returns. Every action handler returns at
        // once when it is false, so no overlay opens for a page whose data did not load.
        IsLoadSuccess = await Invoke(async () =>
         {
             var selectMemberCard = MemberService.GetAndRemoveSelectMemberCardCache();
             // Both checks run before any field is assigned, so when either one fails, Member,
             // Card and Tags keep their empty defaults.
             ThrowMsgExIF(selectMemberCard == null, "未找到选择会员");
             ThrowMsgExIF(selectMemberCard!.Member == null || selectMemberCard!.Card == null, "会员或会员卡不能为空");
             Member = selectMemberCard!.Member!;
             Card = selectMemberCard!.Card!;
             // Tags is taken as it stands with no null check. It is later handed to the update
             // overlay.
             Tags = selectMemberCard.Tags;
             // The lookup is filtered by the card's type id, and the first match is used as the
             // card type.
             var cardTypes = await BaseDataService.MemberCardTypeList(new BaseDataRequest() { id = Card.cardTypeId });
             // An empty list gives null here, and the check on the next line turns that into the
             // "not found" message before CardType is replaced, so it never holds null.
             var cardType = cardTypes.FirstOrDefault();
             ThrowMsgExIF(cardType == null, "未找到卡类型");
             CardType = cardType!;
             await Task.CompletedTask;
         });
        // The base initialization runs only after the load attempt, whether or not that attempt
        // succeeded.
        await base.OnInitializedAsync();
    }
    /// <summary>
    /// Opens the member edit overlay with the current Member, Tags and raw cardNo. No data is
    /// fetched again here, so the re-render after a true result shows whatever values those fields
    /// hold at that moment.
    /// </summary>
    async Task ShowMemberUpdatePage()
    {
        if (!IsLoadSuccess) return;
        var isSubmited = await OverlayCompService.ShowPageAsync<MemberUpdateOverlayPage, bool>(new Dictionary<string, object?>()
        {
            { nameof(MemberUpdateOverlayPage.Member), this.Member },
            { nameof(MemberUpdateOverlayPage.Tags), this.Tags},
            {nameof(MemberUpdateOverlayPage.CardNo),this.Card.cardNo}
        });
        if (isSubmited)
        {
            StateHasChanged();
        }
    }

    /// <summary>
    /// The menu greys this item whenever isStoredValue is anything other than 1, but here only a
    /// value of 0 stops the click. Both places also require the card status to be 正常.
    /// </summary>
    async Task Recharge()
    {
        if (!IsLoadSuccess) return;
        if (Card.status != MemberCardStatus.正常.ConvertInt()) return;
        if (CardType.isStoredValue == 0) return;
        // The two Changed callbacks replace Member and Card with the instances the overlay
        // reports. They are created with this page as the receiver, so when the overlay invokes
        // them this component is the one that handles the event.
        var result = await OverlayCompService.ShowPageAsync<MemberCardRechargeOverlayPage, bool>(new()
        {
            { nameof(MemberCardRechargeOverlayPage.Member), Member },
            { nameof(MemberCardRechargeOverlayPage.MemberChanged), EventCallback.Factory.Create<MemberExtendVModel>(this, (MemberExtendVModel newMember) => { this.Member = newMember; }) },
            { nameof(MemberCardRechargeOverlayPage.Card), Card },
            { nameof(MemberCardRechargeOverlayPage.CardChanged), EventCallback.Factory.Create<MemberCardExtendVModel>(this, (MemberCardExtendVModel newCard) => { Card = newCard; }) }
        });
        // Only a true result triggers StateHasChanged. Field changes made through the callbacks
        // stay in place either way.
        if (result)
        {
            StateHasChanged();
        }
    }
    /// <summary>
    /// Has no card status check, which matches the always-enabled menu item. Only Member is passed
    /// to the overlay.
    /// </summary>
    async Task PointAdjust()
    {
        if (!IsLoadSuccess) return;
        var isSubmited = await OverlayCompService.ShowPageAsync<MemberCardPointsAdjustOverlayPage, bool>(new Dictionary<string, object?>()
        {
            { nameof(MemberCardPointsAdjustOverlayPage.Member), this.Member }
        });
        if (isSubmited)
        {
            StateHasChanged();
        }
    }

    /// <summary>
    /// The same enum value is used both to pick the allowed source status and to tell the shared
    /// manage overlay which operation to run.
    /// </summary>
    async Task ManageCard(CardManageType mangerType)
    {
        if (!IsLoadSuccess) return;
        if (!IsCanManageCard(mangerType)) return;
        var result = await OverlayCompService.ShowPageAsync<MemberCardManageOverlayPage, bool>(new()
        {
            { nameof(MemberCardManageOverlayPage.Member), Member },
            { nameof(MemberCardManageOverlayPage.Card), Card },
            { nameof(MemberCardManageOverlayPage.CardManageType), mangerType },
        });
        if (result)
        {
            StateHasChanged();
        }
    }
    /// <summary>
    /// Maps each operation to the one card status it starts from: 挂失 and 冻结 need 正常, 解挂 needs 挂失,
    /// and 解冻 needs 冻结. Any other value returns false, so the handler opens nothing for it.
    /// </summary>
    bool IsCanManageCard(CardManageType mangerType)
    {
        switch (mangerType)
        {
            case CardManageType.挂失:
                return Card.status == MemberCardStatus.正常.ConvertInt();
            case CardManageType.解挂:
                return Card.status == MemberCardStatus.挂失.ConvertInt();
            case CardManageType.冻结:
                return Card.status == MemberCardStatus.正常.ConvertInt();
            case CardManageType.解冻:
                return Card.status == MemberCardStatus.冻结.ConvertInt();
            default:
                return false;
        }
    }

    /// <summary>
    /// Exchanging yields a different card, so the CardChanged callback swaps the page's Card for
    /// the one the overlay reports. The footer and the menu states then follow the new card's
    /// status.
    /// </summary>
    async Task ExchangeCard()
    {
        if (!IsLoadSuccess) return;
        if (Card.status != MemberCardStatus.正常.ConvertInt()) return;
        var result = await OverlayCompService.ShowPageAsync<MemberCardExchangeOverlayPage, bool>(new()
        {
            { nameof(MemberCardExchangeOverlayPage.Member), Member },
            { nameof(MemberCardExchangeOverlayPage.Card), Card },
            { nameof(MemberCardExchangeOverlayPage.CardChanged), EventCallback.Factory.Create<MemberCardExtendVModel>(this, (MemberCardExtendVModel newCard) => { Card = newCard; }) }
        });
        if (result)
        {
            StateHasChanged();
        }
    }
    /// <summary>
    /// Refund eligibility is decided on the server, so it is fetched first. refundInfo is shared
    /// through the closure between the fetch delegate and the follow-up delegate.
    /// </summary>
    async Task RefundCard()
    {
        if (!IsLoadSuccess) return;
        if (Card.status != MemberCardStatus.正常.ConvertInt()) return;
        MemberCardRefundInfoResponse refundInfo = null;
        await InvokeInLoading(async () =>
        {
            refundInfo = await MemberService.MemberCardRefundInfoGet(Card.id);
        }, async () =>
         {
             // When refundInfo is still null, the follow-up delegate does nothing: no error
             // message and no overlay.
             if (refundInfo != null)
             {
                 // An isCancel of 0 means the card cannot be refunded. The user sees a message and
                 // the refund overlay is never opened.
                 if (refundInfo.isCancel == 0)
                 {
                     await ShowError("该卡不可退");
                     return;
                 }
                 var result = await OverlayCompService.ShowPageAsync<MemberCardRefundOverlayPage, bool>(new()
    {
        { nameof(MemberCardRefundOverlayPage.Card), Card },
        { nameof(MemberCardRefundOverlayPage.RefundInfo), refundInfo }
    });
                 if (result)
                 {
                     StateHasChanged();
                 }
             }
         }
        );
    }
    /// <summary>
    /// Like PointAdjust, this has no status guard and passes only Member.
    /// </summary>
    async Task EditPwd()
    {
        if (!IsLoadSuccess) return;
        var isSubmited = await OverlayCompService.ShowPageAsync<MemberCardPasswordChangeOverlayPage, bool>(new Dictionary<string, object?>()
        {
            { nameof(MemberCardPasswordChangeOverlayPage.Member), this.Member }
        });
        if (isSubmited)
        {
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
    /// renders. Number 19 belongs only to the optional flag, so leaving it out does not shift the
    /// numbers of the frames after it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-detail-page");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "member-detail-page__header");
        builder.AddAttribute(5, CssScope);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Class", "member-detail-page__navbar");
        builder.AddComponentParameter(8, "Title", "会员信息");
        builder.AddComponentParameter(9, "BackUrl", "member/list");
        // The fragment gets its own builder, so its sequence numbers start again at 0 apart from
        // the outer tree.
        builder.AddComponentParameter(10, "NavBarRight", (RenderFragment)(navBuilder =>
        {
            navBuilder.OpenElement(0, "button");
            navBuilder.AddAttribute(1, "class", "member-detail-page__edit-btn");
            // Clicking the edit button in the nav bar runs ShowMemberUpdatePage, which itself
            // returns early if loading failed.
            navBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowMemberUpdatePage));
            navBuilder.AddAttribute(3, CssScope);
            navBuilder.AddMarkupContent(4, $"<i class=\"iconfont icon-edit2\" {CssScope}></i>\n");
            navBuilder.AddMarkupContent(5, $"<span {CssScope}>编辑</span>");
            navBuilder.CloseElement();
        }));
        // Stores the rendered nav bar instance in RefNavBarComp each time the component is
        // created.
        builder.AddComponentReferenceCapture(11, component => RefNavBarComp = (NavBarComp)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(12, "\n");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "member-detail-page__content");
        builder.AddAttribute(15, CssScope);

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "member-card");
        builder.AddAttribute(18, CssScope);
        // The 微会员 badge appears only for members whose isWxMember flag is set.
        if (Member.isWxMember)
        {
            builder.AddMarkupContent(19, $"<div class=\"member-card__wxchat-flag\" {CssScope}>微会员</div>");
        }
        BuildCardBasic(builder, 20);
        builder.AddMarkupContent(21, "\n");
        BuildCardDetail(builder, 22);
        builder.AddMarkupContent(23, "\n");
        BuildCardStats(builder, 24);
        builder.AddMarkupContent(25, "\n");
        BuildCardFooter(builder, 26);
        builder.CloseElement();
        builder.AddMarkupContent(27, "\n");

        BuildMenu(builder, 28);

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// OpenRegion gives the helper a numbering space nested under the caller's single sequence
    /// number. That is why every helper can start its own frames at 0.
    /// </summary>
    void BuildCardBasic(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__basic");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "member-card__name");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, Member.name);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "member-card__level");
        builder.AddAttribute(10, CssScope);
        builder.AddMarkupContent(11, $"<img class=\"member-card__level-icon\" src=\"images/icons/member/member_level.png\" {CssScope}>\n");
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "member-card__level-text");
        builder.AddAttribute(14, CssScope);
        builder.AddContent(15, Member.memberLevelName);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    void BuildCardDetail(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__detail");
        builder.AddAttribute(2, CssScope);
        // The raw sex value is turned into display text by BusinessDefData before it is shown.
        BuildIconField(builder, 3, "icon-people", BusinessDefData.GetSexName(Member.sex));
        builder.AddMarkupContent(4, "\n");
        BuildIconField(builder, 5, "icon-phone", Member.mobile);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Can be static because CssScope is a constant and all other inputs arrive as arguments. A
    /// null value renders as an empty span.
    /// </summary>
    static void BuildIconField(RenderTreeBuilder builder, int sequence, string iconClass, string? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__field");
        builder.AddAttribute(2, CssScope);
        builder.AddMarkupContent(3, $"<i class=\"member-card__field-icon iconfont {iconClass}\" {CssScope}></i>\n");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "member-card__field-value");
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Balance comes from the card, while points and coupon count come from the member.
    /// </summary>
    void BuildCardStats(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__stats");
        builder.AddAttribute(2, CssScope);
        BuildStat(builder, 3, Card.totalAmount, "余额");
        builder.AddMarkupContent(4, "\n");
        BuildStat(builder, 5, Member.totalPoint, "积分");
        builder.AddMarkupContent(6, "\n");
        BuildStat(builder, 7, Member.couponCount, "票券");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Takes value as object so that numbers of any type can be passed. AddContent renders it as
    /// encoded text, while label is inserted directly into the markup string.
    /// </summary>
    static void BuildStat(RenderTreeBuilder builder, int sequence, object? value, string label)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__stat");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "member-card__stat-value");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n");
        builder.AddMarkupContent(8, $"<div class=\"member-card__stat-label\" {CssScope}>{label}</div>");
        builder.CloseElement();
        builder.CloseRegion();
    }

    void BuildCardFooter(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__footer");
        builder.AddAttribute(2, CssScope);

        // Shows displayCardNo here, while the edit overlay is given the card's cardNo field.
        BuildLabelField(builder, 3, "卡号", Card.displayCardNo);
        builder.AddMarkupContent(4, "\n");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "member-card__field");
        builder.AddAttribute(7, "style", "margin-right: auto;");
        builder.AddAttribute(8, CssScope);
        builder.OpenElement(9, "span");
        // Any status other than 正常 adds the danger modifier. When the status is 正常, the class
        // string just ends in a trailing space.
        builder.AddAttribute(10, "class", "member-card__field-value " + (Card.status != MemberCardStatus.正常.ConvertInt() ? "member-card__field-value--danger" : String.Empty));
        builder.AddAttribute(11, CssScope);
        // The status text is the description of the matching MemberCardStatus value, looked up
        // through BusinessDefData.
        builder.AddContent(12, BusinessDefData.GetEnumDescption<MemberCardStatus>(Card.status));
        builder.CloseElement();
        builder.CloseElement();

        // Birthdays at or before Consts.NullDate count as unset, so the whole field, with its
        // sequence 13, is left out.
        if (Member.birthday > Consts.NullDate)
        {
            BuildLabelField(builder, 13, "生日", DateTimeExtend.ToDateString(Member.birthday));
        }

        builder.CloseElement();
        builder.CloseRegion();
    }

    static void BuildLabelField(RenderTreeBuilder builder, int sequence, string label, string? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "member-card__field");
        builder.AddAttribute(2, CssScope);
        builder.AddMarkupContent(3, $"<label class=\"member-card__field-label\" {CssScope}>{label}</label>\n");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "member-card__field-value");
        builder.AddAttribute(6, CssScope);
        builder.AddContent(7, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    void BuildMenu(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "menu");
        builder.AddAttribute(2, CssScope);
        builder.AddMarkupContent(3, $"<div class=\"menu__title\" {CssScope}>更多功能</div>\n");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "menu__content");
        builder.AddAttribute(6, CssScope);
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "menu__list");
        builder.AddAttribute(9, CssScope);

        // Each item takes its state class from one of the status properties below. 积分调整 and 修改密码
        // pass an empty string, so they never look disabled.
        BuildMenuItem(builder, 10, CardRechargeStatus, Recharge, "/images/icons/member/menu/member_recharge.png", "会员充值");
        builder.AddMarkupContent(11, "\n");
        BuildMenuItem(builder, 12, String.Empty, PointAdjust, "/images/icons/member/menu/points_adjust.png", "积分调整");
        builder.AddMarkupContent(13, "\n");
        BuildMenuItem(builder, 14, NeedCardNormalStatus, () => ManageCard(CardManageType.挂失), "images/icons/member/menu/report_loss.png", "挂失");
        builder.AddMarkupContent(15, "\n");
        BuildMenuItem(builder, 16, NeedCardLossStatus, () => ManageCard(CardManageType.解挂), "/images/icons/member/menu/unreport_loss.png", "解挂");
        builder.AddMarkupContent(17, "\n");
        BuildMenuItem(builder, 18, NeedCardNormalStatus, () => ManageCard(CardManageType.冻结), "/images/icons/member/menu/freeze.png", "冻结");
        builder.AddMarkupContent(19, "\n");
        BuildMenuItem(builder, 20, NeedCardFrozenStatus, () => ManageCard(CardManageType.解冻), "/images/icons/member/menu/unfreeze.png", "解冻");
        builder.AddMarkupContent(21, "\n");
        // The menu disables refund for any non-正常 card, but RefundCard can still turn the request
        // away after the server lookup.
        BuildMenuItem(builder, 22, NeedCardNormalStatus, RefundCard, "/images/icons/member/menu/card_refund.png", "退卡");
        builder.AddMarkupContent(23, "\n");
        BuildMenuItem(builder, 24, NeedCardNormalStatus, ExchangeCard, "/images/icons/member/menu/card_replace.png", "换卡");
        builder.AddMarkupContent(25, "\n");
        BuildMenuItem(builder, 26, String.Empty, EditPwd, "/images/icons/member/menu/change_password.png", "修改密码");

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The state class only changes how the item is styled here. The onclick callback is attached
    /// in every case, which is why each handler repeats its own status check.
    /// </summary>
    void BuildMenuItem(RenderTreeBuilder builder, int sequence, string statusClass, Func<Task> onClick, string iconSrc, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "menu__item " + statusClass);
        // Wrapping onClick with this page as the receiver lets Blazor treat the click as an event
        // on this component.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(3, CssScope);
        builder.AddMarkupContent(4, $"<div class=\"menu__item-icon-box\" {CssScope}><img class=\"menu__item-icon\" src=\"{iconSrc}\" {CssScope}></div>\n");
        builder.AddMarkupContent(5, $"<p class=\"menu__item-title\" {CssScope}>{title}</p>");
        builder.CloseElement();
        builder.CloseRegion();
    }


    /// <summary>
    /// Recomputed on every render from the current Card and CardType. After a callback replaces
    /// Card, the next render updates the menu without any extra state.
    /// </summary>
    string CardRechargeStatus
    {
        get
        {
            // Recharge looks enabled only when the card is 正常 and its type has isStoredValue equal
            // to 1.
            if (Card.status != MemberCardStatus.正常.ConvertInt() || CardType.isStoredValue != 1) return "menu__item--disabled";
            return String.Empty;
        }
    }
    /// <summary>
    /// Shared by the 挂失, 冻结, 退卡 and 换卡 items, all of which need a 正常 card.
    /// </summary>
    string NeedCardNormalStatus
    {
        get
        {
            if (Card.status != MemberCardStatus.正常.ConvertInt()) return "menu__item--disabled";
            return String.Empty;
        }
    }
    /// <summary>
    /// Only a frozen card can be unfrozen, so every other status greys out the 解冻 item.
    /// </summary>
    string NeedCardFrozenStatus
    {
        get
        {
            if (Card.status != MemberCardStatus.冻结.ConvertInt()) return "menu__item--disabled";
            return String.Empty;
        }
    }
    /// <summary>
    /// Only a card in the 挂失 status can have that status lifted, so the 解挂 item is greyed for every
    /// other status.
    /// </summary>
    string NeedCardLossStatus
    {
        get
        {
            if (Card.status != MemberCardStatus.挂失.ConvertInt()) return "menu__item--disabled";
            return String.Empty;
        }
    }

}
