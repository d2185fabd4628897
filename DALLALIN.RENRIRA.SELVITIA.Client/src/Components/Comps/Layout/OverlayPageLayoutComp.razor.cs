/*
 * Wraps overlay page content in one page container whose clicks stop propagating, so click
 * handlers on enclosing elements do not receive them. A null ChildContent leaves the container
 * empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

public class OverlayPageLayoutComp : BaseComp
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page");
        builder.AddEventStopPropagationAttribute(2, "onclick", true);
        builder.AddAttribute(3, "b-jhfrw85jkl");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
