/*
 * Renders one member card as a row in a selectable list: type name, display card number, total
 * amount and status text. It marks the row with a check icon when the base list item reports that
 * this Item is the selected model. The status gets a warning style for any status other than 1.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class SelectMemberCardItemComp : ListItemComp<MemberCardExtendVModel>
    {
        private const string CssScope = "b-wkp3p6htie";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ListItemTemplate<MemberCardExtendVModel>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Item is read through the MemberCardVModel type for the base card fields; the
                // assignment compiles, so the extended model converts to it.
                MemberCardVModel card = Item;

                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "member-card__type-name");
                content.AddAttribute(5, CssScope);
                content.AddContent(6, Item.cardTypeName);
                content.CloseElement();
                content.AddMarkupContent(7, "\r\n    ");

                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "member-card__no");
                content.AddAttribute(10, CssScope);
                content.AddContent(11, card.displayCardNo);
                content.CloseElement();
                content.AddMarkupContent(12, "\r\n    ");

                content.OpenElement(13, "div");
                content.AddAttribute(14, "class", "member-card__amount");
                content.AddAttribute(15, CssScope);
                content.AddContent(16, card.totalAmount);
                content.CloseElement();
                content.AddMarkupContent(17, "\r\n    ");

                content.OpenElement(18, "div");
                // Only status 1 gets the plain class; any other value appends the danger modifier.
                // For example, status 2 yields "member-card__status member-card__status--danger",
                // while status 1 yields the base class followed by a trailing space.
                content.AddAttribute(19, "class", "member-card__status " + (card.status != 1 ? "member-card__status--danger" : string.Empty));
                content.AddAttribute(20, CssScope);
                // The label is the description of the MemberCardStatus value matching the numeric
                // status.
                content.AddContent(21, BusinessDefData.GetEnumDescption<MemberCardStatus>(card.status));
                content.CloseElement();

                // ModelEquals comes from the list item base, and decides whether this row is the
                // currently selected card.
                if (ModelEquals(Item))
                {
                    content.AddMarkupContent(22, "<i class=\"member-card__check-icon member-card__check-icon--checked iconfont icon-checked\" b-wkp3p6htie></i>");
                }
            }));
            builder.CloseComponent();
        }
    }
}
