/*
 * Renders one selectable sell-order row for a list, reading every shown value from the item's
 * string-keyed dictionary. It fills ListItemTemplate's ChildContent with a checkbox whose checked
 * look comes from ModelEquals(Item), the order number with a status badge, the set date, and a
 * grid of customer name, maker, salesman, order amount and shipped amount. Every value is looked
 * up with GetValueOrDefault and converted during the render, so each render reflects the
 * dictionary's contents at that moment.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleReturn;

public class SelectWholesaleSellItemComp : ListItemComp<Dictionary<string, object>>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literal constants, unique within this method, so Blazor's diff can
        // match frames across renders. New elements need new unused numbers rather than
        // renumbering existing ones.
        builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            // One result drives both the container modifier and the icon class, so the checkbox
            // frame and icon always agree within a render.
            var selected = ModelEquals(Item);
            // refStatus picks both the badge style and its text. A value of 1 gets the pending
            // modifier. Any other value, including whatever ToInt yields for a missing key, gets
            // the partial modifier. The text comes from GetRefStatusNameForReturn for the same
            // number.
            var refStatus = Item.GetValueOrDefault("refStatus").ToInt();

            content.OpenElement(3, "div");
            content.AddAttribute(4, "class", "b-order-item__checkbox " + (selected ? "b-order-item__checkbox--checked" : string.Empty));
            content.OpenElement(5, "i");
            content.AddAttribute(6, "class", "iconfont " + (selected ? "icon-checked" : "icon-unchecked"));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "d-flex align-center");
            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "b-order-item__no");
            content.AddContent(11, Item.GetValueOrDefault("no"));
            content.CloseElement();
            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "b-order-item__status " + (refStatus == 1 ? "b-order-item__status--ws-pending" : "b-order-item__status--ws-partial"));
            content.AddContent(14, BusinessDefData.GetRefStatusNameForReturn(refStatus));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "b-order-item__date");
            // The stored setDate goes through ToDateTime and then ToDateTimeString, so the shown
            // format is set by those extensions rather than by the raw value.
            content.AddContent(17, Item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
            content.CloseElement();
            content.AddMarkupContent(18, "<div class=\"b-order-item__divider\"></div>");

            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "b-order-item__detail-fields b-order-item__detail-fields--grid");

            content.OpenElement(21, "div");
            content.AddAttribute(22, "class", "b-order-item__detail-field b-order-item__detail-field--colspan-2");
            content.AddMarkupContent(23, "<label class=\"b-order-item__detail-label\">客户名称</label> ");
            content.OpenElement(24, "span");
            content.AddAttribute(25, "class", "b-order-item__detail-value");
            content.AddContent(26, Item.GetValueOrDefault("name"));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(27, "div");
            content.AddAttribute(28, "class", "b-order-item__detail-field");
            content.AddMarkupContent(29, "<label class=\"b-order-item__detail-label\">制单人</label> ");
            content.OpenElement(30, "span");
            content.AddAttribute(31, "class", "b-order-item__detail-value");
            content.AddContent(32, Item.GetValueOrDefault("setMan"));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(33, "div");
            content.AddAttribute(34, "class", "b-order-item__detail-field");
            content.AddMarkupContent(35, "<label class=\"b-order-item__detail-label\">业务员</label> ");
            content.OpenElement(36, "span");
            content.AddAttribute(37, "class", "b-order-item__detail-value");
            content.AddContent(38, Item.GetValueOrDefault("salesmanName"));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(39, "div");
            content.AddAttribute(40, "class", "b-order-item__detail-field");
            content.AddMarkupContent(41, "<label class=\"b-order-item__detail-label\">订单金额</label> ");
            content.OpenElement(42, "span");
            content.AddAttribute(43, "class", "b-order-item__detail-value");
            // refamount fills the order-amount field and amount fills the shipped-amount field
            // below. Both are converted with ToDecimal and shown to two decimal places through
            // ToFixed(2).
            content.AddContent(44, Item.GetValueOrDefault("refamount").ToDecimal().ToFixed(2));
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(45, "div");
            content.AddAttribute(46, "class", "b-order-item__detail-field");
            content.AddMarkupContent(47, "<label class=\"b-order-item__detail-label\">实际发货金额</label> ");
            content.OpenElement(48, "span");
            content.AddAttribute(49, "class", "b-order-item__detail-value");
            content.AddContent(50, Item.GetValueOrDefault("amount").ToDecimal().ToFixed(2));
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
