/*
 * Renders one row of a selectable list from a string-keyed dictionary, wrapped in
 * ListItemTemplate. BuildRenderTree hands BuildItemContent to the template as its child content.
 * That method reads Item by key to draw a checkbox state from ModelEquals, the number with a
 * status badge, a formatted date and four labelled detail fields. AddStatus and AddDetailField are
 * static helpers that write into the same builder at sequence numbers the caller chooses.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Model;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck
{
    public class SelectInventoryApplyItemComp : Comps.List.ListItemComp<Dictionary<string, object>>
    {
        /// <summary>
        /// Added to every element and markup string here so the component's scoped stylesheet
        /// selectors match them.
        /// </summary>
        private const string ScopeAttribute = "b-dt74kzdlc7";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ListItemTemplate<Dictionary<string, object>>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            // The cast turns the method group into a RenderFragment delegate, which the template
            // invokes when it renders its body.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildItemContent);
            builder.CloseComponent();
        }

        private void BuildItemContent(RenderTreeBuilder builder)
        {
            // ModelEquals comes from the base class and decides whether this row shows as
            // selected, switching both the container modifier class and the icon class below.
            var isChecked = ModelEquals.Invoke(Item);

            // selection checkbox
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-order-item__checkbox " + (isChecked ? "b-order-item__checkbox--checked" : string.Empty));
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "i");
            builder.AddAttribute(4, "class", "iconfont " + (isChecked ? "icon-checked" : "icon-unchecked"));
            builder.AddAttribute(5, ScopeAttribute);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n    ");

            // number and status
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex align-center");
            builder.AddAttribute(9, ScopeAttribute);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "b-order-item__no");
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddContent(13, Item.GetValueOrDefault("no"));
            builder.CloseElement();
            // Only status values 0, 1 and 2 produce a badge; any other value leaves the row
            // without one.
            switch (ObjectExtend.ToInt(Item.GetValueOrDefault("status")))
            {
                case 0:
                    // Each branch uses its own sequence number (14, 15, 16), so the renderer's
                    // diff treats a status change as a different frame and does not confuse the
                    // branches.
                    AddStatus(builder, 14, "pd-add", "新建");
                    break;
                case 1:
                    AddStatus(builder, 15, "pd-progress", "盘点中");
                    break;
                case 2:
                    AddStatus(builder, 16, "pd-finish", "已完成");
                    break;
            }
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n    ");

            // creation date
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "b-order-item__date");
            builder.AddAttribute(20, ScopeAttribute);
            // The raw value is converted to a DateTime first and then formatted, so the column
            // always shows the shared date-time string format.
            builder.AddContent(21, DateTimeExtend.ToDateTimeString(ObjectExtend.ToDateTime(Item.GetValueOrDefault("setDate"))));
            builder.CloseElement();
            // Static markup for the divider, with the scope attribute interpolated into the string
            // because markup content bypasses AddAttribute.
            builder.AddMarkupContent(22, $"\r\n    <div class=\"b-order-item__divider\" {ScopeAttribute}></div>\r\n    ");

            // detail fields
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "b-order-item__detail-fields");
            builder.AddAttribute(25, ScopeAttribute);
            AddDetailField(builder, 26, "盘点仓库", Item.GetValueOrDefault("storeName"));
            builder.AddMarkupContent(27, "\r\n        ");
            // The numeric type is mapped to a display name through BusinessDefData before it is
            // shown.
            AddDetailField(builder, 28, "盘点范围", BusinessDefData.GetInventoryCheckTypeName(ObjectExtend.ToInt(Item.GetValueOrDefault("type"))));
            builder.AddMarkupContent(29, "\r\n        ");
            AddDetailField(builder, 30, "申请人", Item.GetValueOrDefault("setMan"));
            builder.AddMarkupContent(31, "\r\n        ");
            AddDetailField(builder, 32, "备注", Item.GetValueOrDefault("description"));
            builder.CloseElement();
        }

        private static void AddStatus(RenderTreeBuilder builder, int sequence, string modifier, string text)
        {
            builder.AddMarkupContent(sequence,
                $"<div class=\"b-order-item__audit-status b-order-item__audit-status--{modifier}\" {ScopeAttribute}>{text}</div>");
        }

        private static void AddDetailField(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            // The region restarts sequence numbering at 0, so the four calls can each reuse 0 to 7
            // without colliding; the outer numbers 26, 28, 30 and 32 keep them apart.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-order-item__detail-field");
            builder.AddAttribute(2, ScopeAttribute);
            // The label text is placed directly into the markup string, while the value below goes
            // through AddContent as a separate text frame.
            builder.AddMarkupContent(3, $"<label class=\"b-order-item__detail-label\" {ScopeAttribute}>{label}</label>\r\n            ");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "b-order-item__detail-value");
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddContent(7, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
