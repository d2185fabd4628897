/*
 * Renders its ChildContent fragment unchanged, so a RenderFragment can be placed as a separate
 * component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

public class RenderTemplate : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, ChildContent);
    }
}
