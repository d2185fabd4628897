/*
 * Renders a read-only receipt for a finished member-card recharge inside OverlayPageLayoutComp. It
 * keeps no state of its own: the card number comes from Card, and the amounts, gift points,
 * salesperson and remark come from Request. The date comes from the local clock when the page
 * renders. The back arrow in the header and the button in the footer both lead to the inherited
 * OnEsc. Card and Request must both be set before the first render.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

/// <summary>
/// Apart from its two parameters the page holds nothing, so the tree is rebuilt from Card and
/// Request on every render and a changed parameter shows on the next render.
/// </summary>
public class MemberCardRechargeSuccessOverlayPage : BaseOverlayComp
{
    #region 构造函数 - 初始化 - 数据

    #endregion

    #region 形参

    /// <summary>
    /// 会员卡信息
    /// </summary>
    [Parameter]
    public MemberCardExtendVModel Card { get; set; }

    /// <summary>
    /// 请求
    /// </summary>
    [Parameter]
    public MemberCardRechargeRequest Request { get; set; }

    #endregion

    #region 属性

    #endregion

    #region 逻辑

    #region BuildRenderTree 页面布局
    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that rise in source order, which lets the Blazor
        // diff match frames between renders; keep them literal and unique within this method when
        // adding elements.
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        // The whole page is passed as the layout's ChildContent fragment, so every element below
        // renders inside OverlayPageLayoutComp.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "recharge-success-page");

            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "recharge-success-page__header");
            content.OpenComponent<NavBarComp>(6);
            content.AddComponentParameter(7, "Title", "充值完成");
            // The back arrow here and the footer button both call OnEsc, so the two exits behave
            // the same.
            content.AddComponentParameter(8, "OnGoBack", new Func<Task>(OnEsc));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "recharge-success-page__content");
            content.AddMarkupContent(11, "<div class=\"result\"><img class=\"result__icon\" src=\"/images/result/success.png\" />\n            <div class=\"result__title\">充值成功</div></div>\n        ");

            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "order-card");

            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "order-card__header");
            content.OpenElement(16, "div");
            content.AddAttribute(17, "class", "order-card__no");
            // Card and Request have no default values, so both must be supplied before the first
            // render or these reads throw NullReferenceException.
            content.AddContent(18, Card.displayCardNo);
            content.CloseElement();
            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "order-card__date");
            // The date is read from the local clock at render time, not from Request, so each
            // re-render shows a newer time.
            content.AddContent(21, DateTime.Now.ToDateTimeString());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(22, "div");
            content.AddAttribute(23, "class", "order-card__body");

            content.OpenElement(24, "div");
            content.AddAttribute(25, "class", "order-card__item");
            // The labels are fixed markup: this row reads credited recharge amount and shows
            // GetTotalAmount, while the next row, amount received, shows GetRechargeAmount.
            content.AddMarkupContent(26, "<div class=\"order-card__item-label\">充值到账金额</div>\n                    ");
            content.OpenElement(27, "div");
            content.AddAttribute(28, "class", "order-card__item-value");
            content.AddMarkupContent(29, "¥ ");
            content.AddContent(30, Request.GetTotalAmount());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(31, "div");
            content.AddAttribute(32, "class", "order-card__item");
            content.AddMarkupContent(33, "<div class=\"order-card__item-label\">实收金额</div>\n                    ");
            content.OpenElement(34, "div");
            content.AddAttribute(35, "class", "order-card__item-value");
            content.AddMarkupContent(36, "¥ ");
            content.AddContent(37, Request.GetRechargeAmount());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(38, "div");
            content.AddAttribute(39, "class", "order-card__item");
            // This is the gift amount row; the gift points row after it has no currency prefix.
            content.AddMarkupContent(40, "<div class=\"order-card__item-label\">赠送金额</div>\n                    ");
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "order-card__item-value");
            content.AddMarkupContent(43, "¥ ");
            content.AddContent(44, Request.GetGiftAmount());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(45, "div");
            content.AddAttribute(46, "class", "order-card__item");
            content.AddMarkupContent(47, "<div class=\"order-card__item-label\">赠送积分</div>\n                    ");
            content.OpenElement(48, "div");
            content.AddAttribute(49, "class", "order-card__item-value");
            content.AddContent(50, Request.GetGiftPoint());
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(51, "div");
            content.AddAttribute(52, "class", "order-card__item");
            content.AddMarkupContent(53, "<div class=\"order-card__item-label\">营业员</div>\n                    ");
            content.OpenElement(54, "div");
            content.AddAttribute(55, "class", "order-card__item-value");
            // Salesperson and remark are added as text with AddContent, so their values are
            // encoded rather than parsed as markup.
            content.AddContent(56, Request.salesName);
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(57, "div");
            content.AddAttribute(58, "class", "order-card__item");
            content.AddMarkupContent(59, "<div class=\"order-card__item-label\">备注</div>\n                    ");
            content.OpenElement(60, "div");
            content.AddAttribute(61, "class", "order-card__item-value");
            content.AddContent(62, Request.description);
            content.CloseElement();
            content.CloseElement();

            // These three closes end order-card__body, order-card and
            // recharge-success-page__content, in that order.
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(63, "div");
            content.AddAttribute(64, "class", "recharge-success-page__footer");
            content.OpenElement(65, "div");
            content.AddAttribute(66, "class", "m-action-bar");
            content.OpenElement(67, "button");
            content.AddAttribute(68, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            // The button label reads return to home page; the callback is created with this
            // component as its receiver.
            content.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEsc));
            content.AddMarkupContent(70, "\n                返回主页\n            ");
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            // Closes the recharge-success-page root before the layout component itself is closed.
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
    #endregion

    #endregion
}
