/*
 * Sets up the shared select popup for member cards entirely in the constructor. It then renders
 * the base Content inside a deep-selector wrapper.
 */
using Microsoft.AspNetCore.Components.Rendering;

using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

/// <summary>
/// 选择会员卡弹窗
/// </summary>
public class SelectMemberCardPopup : SelectPopup<MemberCardExtendVModel>
{
    public SelectMemberCardPopup()
    {
        Title = "选择会员卡";

        // Cards match by id; two null items also compare equal, since both sides yield null.
        IsEquals = (x, y) => { return x?.id == y?.id; };
        Required = true;
        Style = "max-height: 80vh; --popup-background: #F5F6F7;";
        ListClass = "member-card";
        ListItemClass = "member-card__item";
        ShowFooter = false;

        // Each list entry is rendered through RenderHelper with SelectMemberCardItemComp as the
        // item component.
        ItemTemplate = RenderHelper.GetListItemFragment<SelectMemberCardItemComp, MemberCardExtendVModel>();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "deep-selector");
        builder.AddContent(2, Content);
        builder.CloseElement();
    }
}
