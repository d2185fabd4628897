/*
 * Renders one selectable row in a list of online payment records. The header holds the trade
 * number and a radio mark, followed by the amount, pay mode, status and whether the money has been
 * paid or topped up, and then the creation date. AmountTitle and PayTitle turn busType and
 * busStatus into the short words the labels are built from. ModelEquals from the ListItemComp base
 * decides whether the row is drawn as checked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;
using VelviNix;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class SelectManualPayVerifyItemComp : ListItemComp<OnlinePaySimpleVModel>
{
    /// <summary>
    /// The label depends on busType. Recharge reads as top-up, while Other, Retail, SaleOut and
    /// Wholesale read as payment. Any other value gives an empty label, so the row then shows only
    /// the generic text around it.
    /// </summary>
    public string AmountTitle(OnlinePaySimpleVModel item)
    {
        // Other sits in its own case but returns the same text as the Retail, SaleOut and
        // Wholesale group.
        switch (item.busType)
        {
            case PayBusType.Other:

                return "支付";
            case PayBusType.Recharge:

                return "充值";

            case PayBusType.Retail:
            case PayBusType.SaleOut:
            case PayBusType.Wholesale:

                return "支付";

            // Any busType outside the listed cases lands here, including values not declared in
            // PayBusType.
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Only busStatus 1 counts as done: 1 gives 已, and every other value, including 0 or negatives,
    /// gives 未. Combined with AmountTitle, busStatus 1 with Recharge reads 已充值, and busStatus 0
    /// with Retail reads 未支付.
    /// </summary>
    public string PayTitle(OnlinePaySimpleVModel item)
    {
        if (item.busStatus != 1)
            return "未";
        

        return "已";
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The row sits inside ListItemTemplate, which receives Item and the child content.
        // Sequence numbers are fixed per position and must stay unique and in order for the diff.
        __builder.OpenComponent<ListItemTemplate<OnlinePaySimpleVModel>>(0);
        __builder.AddAttribute(1, "Item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay.OnlinePaySimpleVModel>(Item));
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(3, "div");
            __builder2.AddAttribute(4, "class", "order-item__header");
            __builder2.AddAttribute(5, "b-uvxuexaaaa");
            __builder2.OpenElement(6, "div");
            __builder2.AddAttribute(7, "class", "order-item__no");
            __builder2.AddAttribute(8, "b-uvxuexaaaa");
            __builder2.AddContent(9, Item.payTradeNo);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(10, "\n        ");
            __builder2.OpenElement(11, "div");
            // ModelEquals(Item) is evaluated separately for the container class and for the icon.
            // Both use the same test, so the checked container and the checked icon switch
            // together.
            __builder2.AddAttribute(12, "class", (("order-item__radio " + ((ModelEquals(Item)) ? "order-item__radio--checked" : string.Empty)) + ""));
            __builder2.AddAttribute(13, "b-uvxuexaaaa");
            __builder2.OpenElement(14, "i");
            __builder2.AddAttribute(15, "class", (("iconfont " + ((ModelEquals(Item)) ? "icon-checked" : "icon-unchecked")) + ""));
            __builder2.AddAttribute(16, "b-uvxuexaaaa");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(17, "\n    ");
            __builder2.OpenElement(18, "div");
            __builder2.AddAttribute(19, "class", "order-item__content");
            __builder2.AddAttribute(20, "b-uvxuexaaaa");
            __builder2.OpenElement(21, "div");
            __builder2.AddAttribute(22, "class", "order-item__details");
            __builder2.AddAttribute(23, "b-uvxuexaaaa");
            __builder2.OpenElement(24, "div");
            __builder2.AddAttribute(25, "class", "order-item__detail-field");
            __builder2.AddAttribute(26, "b-uvxuexaaaa");
            __builder2.OpenElement(27, "div");
            __builder2.AddAttribute(28, "class", "order-item__detail-label");
            __builder2.AddAttribute(29, "b-uvxuexaaaa");
            // The label is AmountTitle followed by the fixed text; Recharge gives 充值金额： and Retail
            // gives 支付金额：.
            __builder2.AddContent(30, AmountTitle(Item));
            __builder2.AddMarkupContent(31, "金额：");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(32, "\n                ");
            __builder2.OpenElement(33, "div");
            __builder2.AddAttribute(34, "class", "order-item__detail-value");
            __builder2.AddAttribute(35, "b-uvxuexaaaa");
            __builder2.AddMarkupContent(36, "¥ ");
            // payAmount is written as is after the currency sign; no formatting is applied here,
            // so its default string form is what shows.
            __builder2.AddContent(37, Item.payAmount);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(38, "\n            ");
            __builder2.OpenElement(39, "div");
            __builder2.AddAttribute(40, "class", "order-item__detail-field");
            __builder2.AddAttribute(41, "b-uvxuexaaaa");
            // The pay-mode label is static markup, while payModeName is added as text content, so
            // Blazor encodes it rather than parsing it as HTML.
            __builder2.AddMarkupContent(42, "<div class=\"order-item__detail-label\" b-uvxuexaaaa>支付方式：</div>\n                ");
            __builder2.OpenElement(43, "div");
            __builder2.AddAttribute(44, "class", "order-item__detail-value");
            __builder2.AddAttribute(45, "b-uvxuexaaaa");
            __builder2.AddContent(46, Item.payModeName);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(47, "\n            ");
            __builder2.OpenElement(48, "div");
            __builder2.AddAttribute(49, "class", "order-item__detail-field");
            __builder2.AddAttribute(50, "b-uvxuexaaaa");
            __builder2.AddMarkupContent(51, "<div class=\"order-item__detail-label\" b-uvxuexaaaa>支付状态：</div>\n                ");
            __builder2.OpenElement(52, "div");
            __builder2.AddAttribute(53, "class", "order-item__detail-value");
            __builder2.AddAttribute(54, "b-uvxuexaaaa");
            // The status value comes from orderStatus through the OrderStaus enum description. The
            // yes/no row below is driven by busStatus instead, so the two read different fields.
            __builder2.AddContent(55, BusinessDefData.GetEnumDescption<VelviNix.OrderStaus>(Item.orderStatus));
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(56, "\n            ");
            __builder2.OpenElement(57, "div");
            __builder2.AddAttribute(58, "class", "order-item__detail-field");
            __builder2.AddAttribute(59, "b-uvxuexaaaa");
            __builder2.OpenElement(60, "div");
            __builder2.AddAttribute(61, "class", "order-item__detail-label");
            __builder2.AddAttribute(62, "b-uvxuexaaaa");
            // The label is 是否 + AmountTitle + colon, and the value is PayTitle + AmountTitle. A
            // row with busType Wholesale and busStatus 1 therefore reads 是否支付：已支付.
            __builder2.AddMarkupContent(63, "是否");
            __builder2.AddContent(64, AmountTitle(Item));
            __builder2.AddMarkupContent(65, "：");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(66, "\n                ");
            __builder2.OpenElement(67, "div");
            __builder2.AddAttribute(68, "class", "order-item__detail-value");
            __builder2.AddAttribute(69, "b-uvxuexaaaa");
            __builder2.AddContent(70, PayTitle(Item));
            __builder2.AddContent(71, AmountTitle(Item));
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(72, "\n        ");
            __builder2.OpenElement(73, "div");
            __builder2.AddAttribute(74, "class", "order-item__date");
            __builder2.AddAttribute(75, "b-uvxuexaaaa");
            // createDate is formatted by DateTimeExtend.ToDateTimeString rather than by a format
            // string here, so that method decides the date layout.
            __builder2.AddContent(76, DateTimeExtend.ToDateTimeString(Item.createDate));
            __builder2.CloseElement();
            __builder2.CloseElement();

        }));
        __builder.CloseComponent();
    }
}
