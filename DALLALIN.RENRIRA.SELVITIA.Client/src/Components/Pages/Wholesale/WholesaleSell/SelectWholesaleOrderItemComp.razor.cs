/*
 * Renders one wholesale order row for a selectable list, reading every shown value from a
 * string-keyed dictionary rather than a typed model. BuildRenderTree wraps the row in
 * ListItemTemplate with the same Item and passes BuildItemContent as its child content. The
 * template supplies the outer list item, and this class supplies only the inner markup. The
 * checked mark, status badge, date and money fields are all derived from Item keys at render time,
 * so each re-render reflects the current dictionary values.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System.Collections.Generic;
using DALLALIN.RENRIRA.SELVITIA.Business;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell
{
    /// <summary>
    /// Because the row is a dictionary, keys such as "no", "refStatus" and "amount" must match the
    /// data source exactly. A key that is not present makes GetValueOrDefault return null, which is
    /// then shown or converted as null.
    /// </summary>
    public class SelectWholesaleOrderItemComp : ListItemComp<Dictionary<string, object?>>
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, and Blazor diffs frames by them, so keep each
            // number with its own call when moving or wrapping markup.
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object?>>>(0);
            // Item is forwarded unchanged, so the template and this component work on the same row
            // object.
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildItemContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// 订单行内容：勾选框、单号与状态、日期及明细字段
        /// </summary>
        private void BuildItemContent(RenderTreeBuilder builder)
        {
            // Selection is not stored here; the checked state is recomputed on each render from
            // ModelEquals for the current Item, and both the wrapper class and the icon follow it.
            var isChecked = ModelEquals.Invoke(Item);
            // refStatus drives both the badge class and the badge label below, so it is converted
            // once and both read the same value.
            var refStatus = ObjectExtend.ToInt(Item.GetValueOrDefault("refStatus"));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-order-item__checkbox " + (isChecked ? "b-order-item__checkbox--checked" : string.Empty));
            builder.OpenElement(5, "i");
            builder.AddAttribute(6, "class", "iconfont " + (isChecked ? "icon-checked" : "icon-unchecked"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "d-flex align-center");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "b-order-item__no");
            builder.AddContent(12, Item.GetValueOrDefault("no"));
            builder.CloseElement();
            builder.OpenElement(14, "div");
            // Only a value of exactly 1 gets the pending modifier; every other value, for example
            // 0 or 2, falls to the partial modifier. The label text is chosen separately by
            // GetRefStatusNameForDeliver.
            builder.AddAttribute(15, "class", "b-order-item__status " + (refStatus == 1 ? "b-order-item__status--wt-pending" : "b-order-item__status--wt-partial"));
            builder.AddContent(16, BusinessDefData.GetRefStatusNameForDeliver(refStatus));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-order-item__date");
            // setDate is converted to DateTime and then formatted back to a string, so the
            // displayed format comes from DateTimeExtend, whatever type the dictionary holds.
            builder.AddContent(20, DateTimeExtend.ToDateTimeString(ObjectExtend.ToDateTime(Item.GetValueOrDefault("setDate"))));
            builder.CloseElement();
            builder.AddMarkupContent(21, "<div class=\"b-order-item__divider\"></div>");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "b-order-item__detail-fields b-order-item__detail-fields--grid");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "b-order-item__detail-field b-order-item__detail-field--colspan-2");
            builder.AddMarkupContent(26, "<label class=\"b-order-item__detail-label\">客户名称</label>");
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "b-order-item__detail-value");
            builder.AddContent(29, Item.GetValueOrDefault("name"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "b-order-item__detail-field");
            builder.AddMarkupContent(33, "<label class=\"b-order-item__detail-label\">制单人</label>");
            builder.OpenElement(34, "span");
            builder.AddAttribute(35, "class", "b-order-item__detail-value");
            builder.AddContent(36, Item.GetValueOrDefault("setMan"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "b-order-item__detail-field");
            builder.AddMarkupContent(40, "<label class=\"b-order-item__detail-label\">业务员</label>");
            builder.OpenElement(41, "span");
            builder.AddAttribute(42, "class", "b-order-item__detail-value");
            builder.AddContent(43, Item.GetValueOrDefault("salesmanName"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "b-order-item__detail-field");
            builder.AddMarkupContent(47, "<label class=\"b-order-item__detail-label\">订单金额</label>");
            builder.OpenElement(48, "span");
            builder.AddAttribute(49, "class", "b-order-item__detail-value");
            // The amount is converted to decimal and passed through Retain2Fix before display
            // rather than shown raw.
            builder.AddContent(50, DecimalExtend.Retain2Fix(ObjectExtend.ToDecimal(Item.GetValueOrDefault("amount"))));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "b-order-item__detail-field");
            builder.AddMarkupContent(54, "<label class=\"b-order-item__detail-label\">实际发货金额</label>");
            builder.OpenElement(55, "span");
            builder.AddAttribute(56, "class", "b-order-item__detail-value");
            // The 实际发货金额 field reads the "deposit" key and formats it the same way as the order
            // amount.
            builder.AddContent(57, DecimalExtend.Retain2Fix(ObjectExtend.ToDecimal(Item.GetValueOrDefault("deposit"))));
            builder.CloseElement();
            builder.CloseElement();

            // Closes the detail grid opened at the start of the fields, in which the colspan-2
            // customer field sits above the single-column fields.
            builder.CloseElement();
        }
    }
}
