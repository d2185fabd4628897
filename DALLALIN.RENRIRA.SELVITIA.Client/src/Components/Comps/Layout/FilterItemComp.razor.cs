/*
 * Holds one filter section's title and content, and on initialisation adds itself to the cascading
 * FilterLayoutComp, which draws it. Without that layout it is registered nowhere.
 */
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

public class FilterItemComp : BaseModuleComp
{
    [CascadingParameter]
    protected internal FilterLayoutComp Layout { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public RenderFragment Content { get; set; }

    protected override async Task OnInitializedAsync()
    {
        this.Layout?.AddItem(this);
        await base.OnInitializedAsync();
    }
}
