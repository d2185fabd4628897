/*
 * Shows a member card recharge page as an overlay. It loads the card's recharge schemes and lets
 * the user pick one or enter a custom amount, optionally adding a salesperson and a remark. It
 * then hands the request to the cashier desk overlay for payment. All editing goes into the single
 * Request object: SelectedSchemeDetail switches it between scheme and free recharge, and the
 * popups fill its sales and remark fields. OnEnter opens the cashier desk with two callbacks;
 * either one replaces Member and Card, pushes them to the parent through the Changed callbacks and
 * shows the success page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.Popup;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

public class MemberCardRechargeOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// Added to every rendered element and also written literally inside each raw markup fragment
    /// below. Changing it means changing every inline copy too, or the fragments and the built
    /// elements stop sharing the same scoped styles.
    /// </summary>
    private const string ScopeAttribute = "b-4f0sfo6r00";

    [Inject] private MemberService MemberService { get; set; }

    /// <summary>
    /// Two-way bound with MemberChanged. It is replaced after a successful recharge, and the new
    /// value is sent back to the parent.
    /// </summary>
    [Parameter] public MemberExtendVModel Member { get; set; }
    [Parameter] public EventCallback<MemberExtendVModel> MemberChanged { get; set; }

    /// <summary>
    /// Must be set before initialization, because its cardNo is read there to query schemes and
    /// fill the request. It is replaced and reported through CardChanged after payment.
    /// </summary>
    [Parameter] public MemberCardExtendVModel Card { get; set; }
    [Parameter] public EventCallback<MemberCardExtendVModel> CardChanged { get; set; }

    /// <summary>
    /// The single request edited by the whole page. It is filled in scheme or free mode by
    /// SelectedSchemeDetail, gets sales and remark fields from the popups, and is passed unchanged
    /// to the cashier desk and the success page.
    /// </summary>
    public MemberCardRechargeExtendRequest Request { get; set; } = new();

    /// <summary>
    /// Filled once during initialization; its order decides which plan is selected first and the
    /// order of the plan buttons.
    /// </summary>
    private List<MemberRechargeSchemeDetailVModel> SchemeDetails { get; set; } = [];

    /// <summary>
    /// Null means free (custom amount) recharge. Otherwise it holds the plan whose amounts were
    /// copied into Request, and it drives both the active highlight and the gift section.
    /// </summary>
    private MemberRechargeSchemeDetailVModel CurrentDetail { get; set; }
    /// <summary>
    /// Holds the last salesperson chosen, so the picker can open with the current selection.
    /// </summary>
    private WorkerVModel Worker { get; set; }
    
    /// <summary>
    /// Entries shown by the more-functions popup, which is reachable from the navbar button and
    /// from the info card.
    /// </summary>
    private List<FunctionVModel> Functions { get; set; } = [];

    /// <summary>
    /// Runs inside Invoke, whose result is stored in IsLoadSuccess.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsLoadSuccess = await Invoke(async () =>
        {
            // Schemes are looked up by card number, so a null Card fails here, before anything
            // else is set up.
            SchemeDetails.AddRange(await MemberService.MemberCardRechargeSchemeQuery(Card.cardNo));

            // Picks the first scheme by default. When the query returns nothing, FirstOrDefault
            // gives null and the page starts in custom amount mode.
            await SelectedSchemeDetail(SchemeDetails.FirstOrDefault());

            // The card number is assigned after the first selection has filled Request.
            Request.cardNo = Card.cardNo;

            // Adds the two entries offered in the more-functions popup, "select salesperson" and
            // "recharge remark", each wired to the popup method that edits the matching Request
            // fields.
            Functions.AddRange([
                new()
                {
                    Title = "选择营业员",
                    Func = ShowWorkerPopup
                },
                new()
                {
                    Title = "充值备注",
                    Func = ShowRemarkPopup
                },
            ]);
        });

        // The base initialization runs after the local setup has finished.
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Submits the recharge: it validates the amounts, opens the cashier desk with this request,
    /// and closes this page with a true result if the desk reports success.
    /// </summary>
    protected override async Task OnEnter()
    {
        await Invoke(async () =>
        {
            // Amount rules checked before payment: the recharge must be positive, while the gift
            // amount and gift points may be zero but not negative. For example, a recharge of 0
            // with a gift of 50 is refused by the first check.
            ThrowMsgExIF(Request.rechargeAmount <= 0, "充值金额必须大于0");
            ThrowMsgExIF(Request.giftAmount < 0, "赠送金额不能小于0");
            ThrowMsgExIF(Request.giftPoint < 0, "赠送积分不能小于0");

            // The cashier desk receives the payment type, this page's Request, and two callbacks.
            // Its bool result decides whether this page closes with a true result.
            if (await OverlayCompService.ShowPageAsync<CashierDeskOverlayPage<MemberCardRechargeRequest, MemberFullVModel>, bool>(new()
            {
                {
                    nameof(CashierDeskOverlayPage<MemberCardRechargeRequest, MemberFullVModel>.PayBusType), PayBusType.会员卡充值
                },
                {
                    nameof(CashierDeskOverlayPage<MemberCardRechargeRequest, MemberFullVModel>.Request), Request
                },
                {
                    nameof(CashierDeskOverlayPage<MemberCardRechargeRequest, MemberFullVModel>.OnReturn),
                    async (MemberFullVModel fullMember) =>
                    {
                        // OnReturn path: the desk hands back an already completed member and card,
                        // so no service call is made here. The page just adopts the result and
                        // informs the parent.
                        Member = fullMember.member;
                        Card = fullMember.card;

                        // Member is reported before Card, and both are reported before the success
                        // page opens, so the parent has current data while that page is showing.
                        await MemberChanged.InvokeAsync(Member);
                        await CardChanged.InvokeAsync(Card);

                        // Returning true after the success page closes tells the desk this path
                        // finished.
                        await ShowSuccessPage(Request, Card);
                        return true;
                    }
                },
                {
                    nameof(CashierDeskOverlayPage<MemberCardRechargeRequest, MemberFullVModel>.OnPaid),
                    async (MemberCardRechargeRequest req) =>
                    {
                        // OnPaid path: the page itself performs the recharge through
                        // MemberService. The first delegate runs the work while loading is shown,
                        // and the second shows the success page afterwards.
                        return await InvokeInLoading(
                            async () =>
                            {
                                // Sends the request the desk passes in, not this page's Request.
                                // The returned object carries both the updated member and the
                                // updated card.
                                var member = await MemberService.MemberCardRecharge(req);

                                Member = member.member;
                                Card = member.card;

                                // The parent is informed inside the loading phase, so its copies
                                // are updated before the success page appears.
                                await MemberChanged.InvokeAsync(Member);
                                await CardChanged.InvokeAsync(Card);
                            },
                            async () =>
                            {
                                // Uses this page's Request for the success display, even though
                                // req was the object sent to the service.
                                await ShowSuccessPage(Request, Card);
                            },
                            // OnEnter's Invoke is still running while the checkout desk is open, so
                            // the re-entrancy guard must not turn this call away.
                            checkIsInInvoking: false
                        );
                    }
                }
            }, false))
            {
                // Only a true result from the desk closes this page, and with a true result;
                // otherwise the page stays open for another attempt.
                await Close(true);
            }
        });
    }

    /// <summary>
    /// Waits twice: first until the success overlay is shown, then on its Result until that overlay
    /// finishes. Callers therefore resume only after the user leaves the success page.
    /// </summary>
    private async Task ShowSuccessPage(MemberCardRechargeRequest request, MemberCardExtendVModel card)
    {
        await (await OverlayCompService.ShowPageAsync<MemberCardRechargeSuccessOverlayPage>(new Dictionary<string, object>()
        {
            { nameof(MemberCardRechargeSuccessOverlayPage.Request), request },
            { nameof(MemberCardRechargeSuccessOverlayPage.Card), card },
        }, false)).Result;
    }

    /// <summary>
    /// Switches the request between scheme and free recharge. A null detail opens free recharge,
    /// and any plan copies that plan's values into Request. It returns a completed task so it can
    /// serve directly as a click handler.
    /// </summary>
    private Task SelectedSchemeDetail(MemberRechargeSchemeDetailVModel detail)
    {
        // CurrentDetail is set before Request is changed, so the highlight and the custom input
        // block follow the same choice on the next render.
        CurrentDetail = detail;

        if (CurrentDetail == null)
        {
            Request.OpenFreeRecharge();
        }
        else
        {
            Request.OpenSchemeRecharge(CurrentDetail);
        }

        // Called directly because this method also runs during initialization, outside any event
        // callback that would trigger a re-render.
        StateHasChanged();
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Opens the popup listing Functions. Both the navbar more button and the info card call this
    /// method.
    /// </summary>
    private async Task ShopMoreFunctionPopup()
    {
        await OverlayCompService.ShowPopupAsync<MoreFunctionsPopup>(new Dictionary<string, object>()
        {
            { nameof(MoreFunctionsPopup.Functions), Functions },
        });
    }

    /// <summary>
    /// Opens the salesperson picker with the previous choice preselected, limited to one worker
    /// type, with the IsAllData and Required flags off.
    /// </summary>
    private async Task ShowWorkerPopup()
    {
        Worker = await OverlayCompService.ShowPageAsync<SelectWorkerOverlayPage, WorkerVModel>(new Dictionary<string, object>
        {
            { nameof(SelectWorkerOverlayPage.SelectedItem), Worker },
            { nameof(SelectWorkerOverlayPage.IsAllData), false },
            { nameof(SelectWorkerOverlayPage.Required), false },
            { nameof(SelectWorkerOverlayPage.WorkerType), (int)WorkerType.营业员 },
        });

        // A null result clears the sales code and name to empty strings instead of keeping the
        // previous salesperson, and Worker itself becomes null.
        Request.salesCode = Worker?.no ?? string.Empty;
        Request.salesName = Worker?.name ?? string.Empty;
    }

    private async Task ShowRemarkPopup()
    {
        // The popup opens with the current remark, and its returned value always overwrites
        // Request.description, including a null result.
        Request.description = await OverlayCompService.ShowPageAsync<RemarkPopup, string>(new()
        {
            {
                nameof(RemarkPopup.Remark), Request.description
            }
        });
    }

    /// <summary>
    /// Wraps the whole page in the overlay layout component and passes BuildPageContent as its
    /// child content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the page markup by hand. Sequence numbers are fixed per source position so the
    /// renderer can diff, which is why items inside loops reuse the same numbers on every pass.
    /// </summary>
    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "recharge-page");
        builder.AddAttribute(4, ScopeAttribute);

        // Header with navigation bar
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "recharge-page__header");
        builder.AddAttribute(7, ScopeAttribute);
        builder.OpenComponent<NavBarComp>(8);
        builder.AddComponentParameter(9, "Class", "recharge-page__navbar");
        builder.AddComponentParameter(10, "Title", "充值");
        builder.AddComponentParameter(11, "OnGoBack", new Func<Task>(async () => await Close()));
        builder.AddAttribute(12, "NavBarRight", (RenderFragment)(right =>
        {
            right.OpenElement(13, "button");
            right.AddAttribute(14, "class", "recharge-page__more-btn");
            right.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShopMoreFunctionPopup));
            right.AddAttribute(16, ScopeAttribute);
            right.AddMarkupContent(17, "<i class=\"iconfont icon-more\" b-4f0sfo6r00></i>");
            right.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(18, "\n        ");

        // Content
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "recharge-page__content");
        builder.AddAttribute(21, ScopeAttribute);

        // Current balance
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "balance");
        builder.AddAttribute(24, ScopeAttribute);
        builder.AddMarkupContent(25, "<div class=\"balance__label\" b-4f0sfo6r00>当前余额</div>\n                ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "balance__value");
        builder.AddAttribute(28, ScopeAttribute);
        // Shows the card's total amount. Card is replaced after a successful recharge, so the next
        // render shows the new balance.
        builder.AddContent(29, Card.totalAmount);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(30, "\n            ");

        // Recharge section
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "recharge");
        builder.AddAttribute(33, ScopeAttribute);
        builder.AddMarkupContent(34, "<div class=\"recharge__header\" b-4f0sfo6r00><img class=\"recharge__title\" src=\"/images/member/recharge/czys.png\" b-4f0sfo6r00>\n                    <div class=\"recharge__desc\" b-4f0sfo6r00><i class=\"recharge__desc-icon iconfont icon-gift\" b-4f0sfo6r00></i>\n                        <p class=\"recharge__desc-text\" b-4f0sfo6r00>赠送充值金或优惠券等</p></div></div>\n                ");

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "recharge__content");
        builder.AddAttribute(37, ScopeAttribute);

        // Recharge plans
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "plan");
        builder.AddAttribute(40, ScopeAttribute);
        // One clickable item per scheme. Each click lambda captures its own detail, so clicking
        // selects that exact plan.
        foreach (var detail in SchemeDetails)
        {
            builder.OpenElement(41, "div");
            // The item whose detail equals CurrentDetail gets the active modifier; the others keep
            // a trailing space with no modifier.
            builder.AddAttribute(42, "class", "plan__item " + (detail == CurrentDetail ? "plan__item--active" : string.Empty));
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedSchemeDetail(detail)));
            builder.AddAttribute(44, ScopeAttribute);

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "plan__amount");
            builder.AddAttribute(47, ScopeAttribute);
            builder.AddContent(48, detail.rechargeAmount);
            builder.CloseElement();

            // Gift money and gift points each appear only when positive, so a plan with neither
            // shows just its recharge amount.
            if (detail.giftAmount > 0)
            {
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "plan__gift");
                builder.AddAttribute(51, ScopeAttribute);
                builder.AddMarkupContent(52, "送 ");
                builder.AddContent(53, detail.giftAmount);
                builder.AddMarkupContent(54, " 元");
                builder.CloseElement();
            }

            if (detail.giftPoint > 0)
            {
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "plan__gift");
                builder.AddAttribute(57, ScopeAttribute);
                builder.AddMarkupContent(58, "送 ");
                builder.AddContent(59, detail.giftPoint);
                builder.AddMarkupContent(60, " 积分");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // The custom amount option appears only when there is at least one scheme. With no
        // schemes, the page already starts in custom mode and the option would have nothing to
        // switch from.
        if (!IEnumerableExtend.IsNullOrEmpty(SchemeDetails))
        {
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "plan__item plan__item--custom " + (CurrentDetail == null ? "plan__item--active" : string.Empty));
            builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedSchemeDetail(null)));
            builder.AddAttribute(64, ScopeAttribute);
            builder.AddMarkupContent(65, "<div class=\"plan__text\" b-4f0sfo6r00>自定义金额</div>");
            builder.CloseElement();
        }
        builder.CloseElement();

        // Custom amount input
        if (IsInitFinished && CurrentDetail == null)
        {
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "custom-recharge");
            builder.AddAttribute(68, ScopeAttribute);

            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "custom-recharge__item");
            builder.AddAttribute(71, ScopeAttribute);
            builder.AddMarkupContent(72, "<div class=\"custom-recharge__label\" b-4f0sfo6r00>实收</div>\n                                ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "custom-recharge__control");
            builder.AddAttribute(75, ScopeAttribute);
            // Actual payment input. It receives focus and selects its contents, and it is bound by
            // hand to RechargeAmountBind through Value and ValueChanged, with a minimum of 0.
            builder.OpenComponent<NumberInputComp<decimal>>(76);
            builder.AddComponentParameter(77, "Focus", true);
            builder.AddComponentParameter(78, "SelectAll", true);
            builder.AddComponentParameter(79, "Class", "custom-recharge__input");
            builder.AddComponentParameter(80, "Placeholder", "请输入实收金额");
            builder.AddComponentParameter(81, "Min", (decimal?)0m);
            builder.AddComponentParameter(82, "Value", Request.RechargeAmountBind);
            // Writes each change straight into Request. OnEnter later rejects a recharge amount of
            // 0, even though this input allows 0.
            builder.AddComponentParameter(83, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal value) => { Request.RechargeAmountBind = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(84, "\n                            ");

            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "custom-recharge__item");
            builder.AddAttribute(87, ScopeAttribute);
            builder.AddMarkupContent(88, "<div class=\"custom-recharge__label\" b-4f0sfo6r00>赠送</div>\n                                ");
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "custom-recharge__control");
            builder.AddAttribute(91, ScopeAttribute);
            // Gift amount input, bound to GiftAmountBind in the same way, without autofocus.
            builder.OpenComponent<NumberInputComp<decimal>>(92);
            builder.AddComponentParameter(93, "SelectAll", true);
            builder.AddComponentParameter(94, "Class", "custom-recharge__input");
            builder.AddComponentParameter(95, "Placeholder", "请输入赠送金额");
            builder.AddComponentParameter(96, "Min", (decimal?)0m);
            builder.AddComponentParameter(97, "Value", Request.GiftAmountBind);
            builder.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal value) => { Request.GiftAmountBind = value; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        // Gifts of the selected plan
        if (CurrentDetail != null)
        {
            var hasCoupons = !IEnumerableExtend.IsNullOrEmpty(CurrentDetail.coupons);
            if (hasCoupons || CurrentDetail.lp != null)
            {
                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", "gift-card");
                builder.AddAttribute(101, ScopeAttribute);
                builder.AddMarkupContent(102, "<div class=\"gift-card__header\" b-4f0sfo6r00><img class=\"gift-card__icon\" src=\"/images/icons/member/recharge/gift.png\" b-4f0sfo6r00>\n                                <div class=\"gift-card__title\" b-4f0sfo6r00>赠送</div></div>\n                            ");
                builder.OpenElement(103, "div");
                builder.AddAttribute(104, "class", "gift-card__content");
                builder.AddAttribute(105, ScopeAttribute);
                builder.OpenElement(106, "div");
                builder.AddAttribute(107, "class", "gift-card__list");
                builder.AddAttribute(108, ScopeAttribute);

                if (hasCoupons)
                {
                    builder.OpenElement(109, "div");
                    builder.AddAttribute(110, "class", "gift-card__item");
                    builder.AddAttribute(111, ScopeAttribute);
                    builder.AddMarkupContent(112, "<div class=\"gift-card__item-title\" b-4f0sfo6r00>送优惠券</div>");
                    foreach (var coupon in CurrentDetail.coupons)
                    {
                        builder.OpenElement(113, "div");
                        builder.AddAttribute(114, "class", "gift-card__item-value");
                        builder.AddAttribute(115, ScopeAttribute);
                        builder.OpenElement(116, "span");
                        builder.AddAttribute(117, ScopeAttribute);
                        builder.AddContent(118, coupon.couponName);
                        builder.AddContent(119, " ");
                        // Coupon quantities are passed through DecimalExtend.Retain2Fix before
                        // display, and the item quantity below is formatted the same way.
                        builder.AddContent(120, DecimalExtend.Retain2Fix(coupon.quantity));
                        builder.AddMarkupContent(121, "张");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                if (CurrentDetail.lp != null)
                {
                    builder.OpenElement(122, "div");
                    builder.AddAttribute(123, "class", "gift-card__item");
                    builder.AddAttribute(124, ScopeAttribute);
                    builder.AddMarkupContent(125, "<div class=\"gift-card__item-title\" b-4f0sfo6r00>送礼品</div>\n                                            ");
                    builder.OpenElement(126, "div");
                    builder.AddAttribute(127, "class", "gift-card__item-value");
                    builder.AddAttribute(128, ScopeAttribute);
                    builder.OpenElement(129, "span");
                    builder.AddAttribute(130, ScopeAttribute);
                    builder.AddContent(131, CurrentDetail.lp.name);
                    builder.AddMarkupContent(132, " 数量：");
                    builder.AddContent(133, DecimalExtend.Retain2Fix(CurrentDetail.lp.lpNum));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // These three closes end the gift list, the gift content and the gift card, in
                // that order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        // Salesperson and remark
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "info-card");
        builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShopMoreFunctionPopup));
        builder.AddAttribute(137, ScopeAttribute);
        builder.OpenElement(138, "div");
        builder.AddAttribute(139, "class", "info-card__fields");
        builder.AddAttribute(140, ScopeAttribute);

        builder.OpenElement(141, "div");
        builder.AddAttribute(142, "class", "info-card__field");
        builder.AddAttribute(143, ScopeAttribute);
        builder.AddMarkupContent(144, "<label b-4f0sfo6r00>营业员：</label>\n                                ");
        builder.OpenElement(145, "span");
        builder.AddAttribute(146, ScopeAttribute);
        builder.AddContent(147, Request.salesName);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(148, "\n                            ");

        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "info-card__field");
        builder.AddAttribute(151, ScopeAttribute);
        builder.AddMarkupContent(152, "<label b-4f0sfo6r00>备注：</label>\n                                ");
        builder.OpenElement(153, "span");
        builder.AddAttribute(154, ScopeAttribute);
        builder.AddContent(155, Request.description);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // These three closes end recharge__content, the recharge section and
        // recharge-page__content.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(156, "\n        ");

        // Footer
        builder.OpenElement(157, "div");
        builder.AddAttribute(158, "class", "recharge-page__footer");
        builder.AddAttribute(159, ScopeAttribute);
        builder.OpenElement(160, "div");
        builder.AddAttribute(161, "class", "m-action-bar");
        builder.AddAttribute(162, ScopeAttribute);
        builder.OpenElement(163, "button");
        builder.AddAttribute(164, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The confirm button calls OnEnter, which runs all validation and the payment flow.
        builder.AddAttribute(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
        builder.AddAttribute(166, ScopeAttribute);
        builder.AddMarkupContent(167, "\n                    确定\n                ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the outer recharge-page div opened at the start of this method.
        builder.CloseElement();
    }
}
