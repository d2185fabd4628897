/*
 * Renders one customer row in a ListItemTemplate: an avatar image, the display name and the level
 * name. The selected customer also gets a check icon. The display text and the selection test both
 * come from the inherited list-item members.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 客户项
    /// </summary>
    public  class SelectCustomerItemComp : ListItemComp<CustomerExtendVModel>
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<ListItemTemplate<CustomerExtendVModel?>>(0);
            __builder.AddComponentParameter(1, "Item", Item);
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // A null or empty storageAddress falls back to a fixed placeholder image;
                // otherwise the address itself becomes the img src. The two branches use separate
                // sequence numbers (3 and 4) so the renderer can tell them apart when an item
                // switches from one to the other.
                if (Item.storageAddress.IsNullOrEmpty())
                {
                    __builder2.AddMarkupContent(3, "<img class=\"customer-list__avatar\" src=\"/images/empty/customer_empty.png\">");
                }
                else
                {
                    __builder2.OpenElement(4, "img");
                    __builder2.AddAttribute(5, "class", "customer-list__avatar");
                    __builder2.AddAttribute(6, "src", Item.storageAddress);
                    __builder2.CloseElement();
                }
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "m-radio-list__label customer-list__name");
                // The name text comes from the inherited GetDisplayText rather than from a field
                // of the model.
                __builder2.AddContent(9, GetDisplayText(Item));
                __builder2.CloseElement();
                __builder2.AddContent(10, "\r\n    ");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "customer-list__level");
                __builder2.AddContent(13, Item.levelName);
                __builder2.CloseElement();
                // The check icon is added only when ModelEquals matches this item with the
                // selection.
                if (ModelEquals(Item))
                {
                    __builder2.AddMarkupContent(14, "<i class=\"m-radio-list__checked-icon iconfont icon-checked\"></i>");
                }
            }));
            __builder.CloseComponent();
        }
    }


}
