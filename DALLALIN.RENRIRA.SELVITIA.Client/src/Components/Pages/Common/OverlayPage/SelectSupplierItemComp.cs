/*
 * Renders one supplier row: a colour-coded badge with the manager type's name, the supplier's
 * display text, and a check icon on the selected row.
 */
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 供应商项
    /// </summary>
    public  class SelectSupplierItemComp : ListItemComp<SupplierVModel>
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<ListItemTemplate<SupplierVModel?>>(0);
            __builder.AddComponentParameter(1, "Item", Item);
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Only the codes G, D, L and K get a modifier class. Any other value, including
                // null, yields an empty string.
                var managerTypeClass = Item.managerType switch
                {
                    "G" => "supplier-list__manager-type--g",
                    "D" => "supplier-list__manager-type--d",
                    "L" => "supplier-list__manager-type--l",
                    "K" => "supplier-list__manager-type--k",
                    _ => ""
                };
                __builder2.OpenElement(3, "div");
                // For example, managerType "D" gives "supplier-list__manager-type
                // supplier-list__manager-type--d". An unlisted code leaves only the base class
                // with a trailing space.
                __builder2.AddAttribute(4, "class", "supplier-list__manager-type "+managerTypeClass);
                __builder2.OpenElement(5, "span");
                // The badge text is looked up from the same managerType code through
                // BusinessDefData, so the class and the label derive from one value.
                __builder2.AddContent(6, BusinessDefData.GetSupplierManagerTypeName(Item.managerType));
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddContent(7, "\r\n    ");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "m-radio-list__label");
                __builder2.AddContent(10, GetDisplayText(Item));
                __builder2.CloseElement();
                // The check icon appears only on the row that ModelEquals matches with the
                // selection.
                if (ModelEquals(Item))
                {
                    __builder2.AddMarkupContent(11, "<i class=\"m-radio-list__checked-icon iconfont icon-checked\"></i>");
                }
            }));
            __builder.CloseComponent();
        }
    }


}
