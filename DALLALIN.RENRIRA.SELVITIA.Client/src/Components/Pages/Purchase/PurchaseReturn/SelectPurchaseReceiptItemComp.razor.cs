/*
 * Renders one purchase receipt row in a selectable list, with the row data held as a string-keyed
 * dictionary instead of a typed model. BuildRenderTree wraps the row in ListItemTemplate and hands
 * it BuildItemContent as child content. That method draws a check box from ModelEquals, the
 * receipt number with a status badge, the date, and a block of labelled detail fields. The amount
 * field appears only when CanViewPrice allows purchase prices. AddDetailField wraps each field in
 * its own region.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    public class SelectPurchaseReceiptItemComp : ListItemComp<Dictionary<string, object>>
    {
        #region 渲染

        /// <summary>
        /// 渲染列表项
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildItemContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// 渲染列表项内容
        /// </summary>
        /// <param name="builder"></param>
        private void BuildItemContent(RenderTreeBuilder builder)
        {
            // ModelEquals comes from the base component and decides whether this row is the one
            // currently selected; it drives both the container class and the icon.
            bool isChecked = ModelEquals.Invoke(Item);
            int refStatus = Item.GetValueOrDefault("refStatus").ToInt();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-order-item__checkbox " + (isChecked ? "b-order-item__checkbox--checked" : string.Empty));
            builder.OpenElement(2, "i");
            builder.AddAttribute(3, "class", "iconfont " + (isChecked ? "icon-checked" : "icon-unchecked"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex align-center");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "b-order-item__no");
            builder.AddContent(8, Item.GetValueOrDefault("no"));
            builder.CloseElement();
            builder.OpenElement(9, "div");
            // Only refStatus 1 gets the pending style; every other value, including any
            // unrecognised one, gets the partial style, while the label text comes separately from
            // GetRefStatusNameForReturn.
            builder.AddAttribute(10, "class", "b-order-item__status " + (refStatus == 1 ? "b-order-item__status--pi-pending" : "b-order-item__status--pi-partial"));
            builder.AddContent(11, BusinessDefData.GetRefStatusNameForReturn(refStatus));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "b-order-item__date");
            // setDate is converted with ToDateTime and then formatted with ToDateTimeString.
            builder.AddContent(14, Item.GetValueOrDefault("setDate").ToDateTime().ToDateTimeString());
            builder.CloseElement();

            // The divider is inserted as raw markup, since it has no dynamic content.
            builder.AddMarkupContent(15, "<div class=\"b-order-item__divider\"></div>");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "b-order-item__detail-fields");
            AddDetailField(builder, 18, "供应商", Item.GetValueOrDefault("supplierName"));
            AddDetailField(builder, 19, "收货仓库", Item.GetValueOrDefault("warehouseName"));
            AddDetailField(builder, 20, "制单人", Item.GetValueOrDefault("setMan"));
            // The amount field keeps its fixed sequence 21 whether or not it is rendered, so the
            // renderer's diff still matches the remarks field at 22 when price visibility changes.
            if (CanViewPrice(PriceType.Purchase))
            {
                // totalAmount goes through ToDecimal and then ToFixed(2) before display.
                AddDetailField(builder, 21, "订单金额", Item.GetValueOrDefault("totalAmount").ToDecimal().ToFixed(2));
            }
            AddDetailField(builder, 22, "备注", Item.GetValueOrDefault("description"));
            builder.CloseElement();
        }

        /// <summary>
        /// 渲染明细字段
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="sequence">序号</param>
        /// <param name="label">标签</param>
        /// <param name="value">值</param>
        private static void AddDetailField(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            // The region gives each call its own sequence scope, so the inner numbers 0 to 8 can
            // repeat across fields; the caller only has to pass a distinct outer sequence per
            // field.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-order-item__detail-field");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "b-order-item__detail-label");
            builder.AddContent(4, label);
            builder.CloseElement();
            // Inserts a literal space between label and value.
            builder.AddMarkupContent(5, " ");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "b-order-item__detail-value");
            builder.AddContent(8, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        #endregion
    }
}
