/*
 * Hosts the open overlays. OverlayCompService events add, close and clear entries in a private
 * list. The render tree emits the fragment of each entry whose Result is not yet complete, inside
 * a CascadingValue that exposes this provider to those fragments. Dismissing an overlay first asks
 * its reference to Dismiss, then drops it from the list and from NavBackManager, then re-renders.
 * After each render except the first, pending overlays have their render-complete source
 * signalled.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using DALLALIN.RENRIRA.SELVITIA.Client.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

public class OverlayCompProvider : BaseComp
{
    private NavBackManager NavBackManager { get; set; }

    private readonly List<OverlayComReference> _overlays = new();

    public OverlayCompProvider(NavBackManager navBackManager, KeyService keyService)
    {
        NavBackManager = navBackManager;
        KeyService = keyService;
    }

    protected override async Task OnInitializedAsync()
    {
        OverlayCompService.OverlayInstanceAdd += AddInstance;
        OverlayCompService.OverlayInstanceClose += DismissInstance;
        OverlayCompService.OverlayInstanceClear += DismissAll;
        await base.OnInitializedAsync();
    }

    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            // Iterates a copy of the list. TrySetResult does nothing on a source that is already
            // completed, so later renders can signal the same overlay again without error.
            foreach (var dialog in _overlays.ToArray().Where(x => !x.Result.IsCompleted))
            {
                dialog.RenderCompleteTaskCompletionSource.TrySetResult(true);
            }
        }

        return base.OnAfterRenderAsync(firstRender);
    }

    private async Task AddInstance(OverlayComReference dialog)
    {
        _overlays.Add(dialog);

        // InvokeAsync runs StateHasChanged through the renderer's dispatcher rather than directly
        // on the caller's context.
        await InvokeAsync(StateHasChanged);
    }

    internal async Task DismissInstance(string id, OverlayResult result)
    {
        var instance = GetReference(id);
        if (instance is not null)
        {
            await DismissInstance(instance, result);
        }
    }

    private async Task DismissInstance(OverlayComReference reference, OverlayResult result)
    {
        await DismissInstance(reference, result, true);
    }

    /// <summary>
    /// When Dismiss returns false, the reference stays listed and no render happens. Passing
    /// isRender as false lets DismissAll batch everything into one render.
    /// </summary>
    private async Task DismissInstance(OverlayComReference reference, OverlayResult result, bool isRender)
    {
        if (!reference.Dismiss(result))
        {
            return;
        }

        _overlays.Remove(reference);
        await NavBackManager.Remove(reference.OverlayComp);

        if (isRender)
        {
            await InvokeAsync(StateHasChanged);
        }
    }

    public async Task DismissAll()
    {
        // Loops over a copy because each dismissal removes from _overlays. Every overlay is
        // cancelled, then a single render follows.
        foreach (var reference in _overlays.ToArray())
        {
            await DismissInstance(reference, OverlayResult.Cancel(), false);
        }
        await InvokeAsync(StateHasChanged);
    }

    private OverlayComReference GetReference(string id)
    {
        return _overlays.FirstOrDefault(d => d.Id == id);
    }

    protected override ValueTask DisposeAsync(bool disposing)
    {
        if(disposing)
        {
            OverlayCompService.OverlayInstanceAdd -= AddInstance;
            OverlayCompService.OverlayInstanceClose -= DismissInstance;
            OverlayCompService.OverlayInstanceClear -= DismissAll;
        }
        GC.SuppressFinalize(this);
        return ValueTask.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<OverlayCompProvider>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
        {
            // Entries with a completed Result are skipped even if they are still listed. They all
            // share sequence 3 because they come from the same source position.
            foreach (var reference in _overlays.ToArray().Where(x => !x.Result.IsCompleted))
            {
                content.AddContent(3, reference.RenderFragment);
            }
        }));
        builder.CloseComponent();
    }
}
