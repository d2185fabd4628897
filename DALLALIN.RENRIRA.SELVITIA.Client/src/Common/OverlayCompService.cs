/*
 * Shows Blazor components derived from BaseOverlayComp inside a MudOverlay and returns a reference
 * that callers await for the result. ShowAsync builds the overlay fragment and raises
 * OverlayInstanceAdd for subscribers. It then waits up to five seconds for the reference to report
 * that rendering finished, and registers the component with NavBackManager. The dialog, page and
 * popup helpers differ only in the AutoClose flag they pass and in whether they await the
 * reference's return value. Close and CloseAll only raise events.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class OverlayCompService
{
    private static readonly Type BaseType = typeof(BaseOverlayComp);

    public event Func<OverlayComReference, Task>? OverlayInstanceAdd;

    public event Func<OverlayComReference, OverlayResult, Task>? OverlayInstanceClose;

    public event Func<Task>? OverlayInstanceClear;

    private NavBackManager NavBackManager { get; set; }

    private KeyService KeyService { get; set; }

    public OverlayCompService(NavBackManager navBackManager, KeyService keyService)
    {
        NavBackManager = navBackManager;
        KeyService = keyService;
    }

    public async Task<bool> ShowDialogAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp>(Dictionary<string, object> parameters, bool isModal = true)
        where OverlayComp : BaseOverlayComp
    {
        // A modal dialog (isModal true) sets AutoClose to false, and the component receives
        // IsModal true. The bool comes from the reference's GetReturnValueAsync.
        return await (await ShowAsync<OverlayComp>(parameters, new OverlayOptions() { AutoClose = !isModal }))
            .GetReturnValueAsync<bool>();
    }

    public async Task<bool> ShowDialogAsync([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type overlayType, Dictionary<string, object> parameters, bool isModal = true)
    {
        return await (await ShowAsync(overlayType, parameters, new OverlayOptions() { AutoClose = !isModal }))
            .GetReturnValueAsync<bool>();
    }

    public async Task<T?> ShowPageAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp, T>(Dictionary<string, object> parameters, bool isModal = false)
        where OverlayComp : BaseOverlayComp
    {
        return await (await ShowPageAsync<OverlayComp>(parameters, isModal)).GetReturnValueAsync<T>();
    }

    public async Task<OverlayComReference> ShowPageAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp>(Dictionary<string, object> parameters, bool isModal = false)
        where OverlayComp : BaseOverlayComp
    {
        return await ShowAsync<OverlayComp>(parameters, new OverlayOptions() { AutoClose = !isModal });
    }

    public async Task<T?> ShowPopupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp, T>(Dictionary<string, object> parameters)
        where OverlayComp : BaseOverlayComp
    {
        return await (await ShowPopupAsync<OverlayComp>(parameters)).GetReturnValueAsync<T>();
    }

    public async Task<OverlayComReference> ShowPopupAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp>(Dictionary<string, object> parameters)
        where OverlayComp : BaseOverlayComp
    {
        // Popups are never modal, because AutoClose is fixed to true.
        return await ShowAsync<OverlayComp>(parameters, new OverlayOptions() { AutoClose = true });
    }

    public async Task<OverlayComReference> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayComp>(Dictionary<string, object> parameters, OverlayOptions options)
        where OverlayComp : BaseOverlayComp
    {
        return await ShowAsync(typeof(OverlayComp), parameters, options);
    }

    public async Task<OverlayComReference> ShowAsync([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type overlayType, Dictionary<string, object> parameters, OverlayOptions options)
    {
        // A type that does not derive from BaseOverlayComp is rejected before anything is built or
        // shown.
        if (!overlayType.IsAssignableTo(BaseType))
        {
            throw MessageException.GetException($"类型{overlayType.FullName}不是{BaseType.FullName}的子类");
        }

        var reference = CreateReference();

        // Sequence numbers count up from 0. With two parameters, the component is at 0, the
        // parameters at 1 and 2, ParentId at 3, IsModal at 4 and the reference capture at 5.
        var innerContent = new RenderFragment(builder =>
        {
            var seq = 0;
            builder.OpenComponent(seq++, overlayType);
            foreach (var parameter in parameters)
            {
                builder.AddComponentParameter(seq++, parameter.Key, parameter.Value);
            }
            builder.AddComponentParameter(seq++, nameof(BaseOverlayComp.ParentId), reference.Id);
            builder.AddComponentParameter(seq++, nameof(BaseOverlayComp.IsModal), !options.AutoClose);
            // Sets reference.OverlayComp once Blazor creates the instance; ShowAsync later
            // registers it with NavBackManager.
            builder.AddComponentReferenceCapture(seq, inst =>
            {
                reference.InjectOverlayComp((BaseOverlayComp)inst);
            });
            builder.CloseComponent();
        });
        var content = new RenderFragment(builder =>
        {
            builder.OpenComponent<MudOverlay>(0);
            // Keying by the reference id keeps each overlay's instance distinct when several are
            // open or one is removed.
            builder.SetKey(reference.Id);

            builder.AddComponentParameter(1, nameof(MudOverlay.DarkBackground), true);
            builder.AddComponentParameter(2, nameof(MudOverlay.Visible), true);
            builder.AddComponentParameter(3, nameof(MudOverlay.ChildContent), innerContent);
            builder.AddComponentParameter(4, nameof(MudOverlay.AutoClose), options.AutoClose);
            // MudOverlay's OnClosed is routed to reference.Close, with the reference as the event
            // receiver.
            builder.AddComponentParameter(5, nameof(MudOverlay.OnClosed), EventCallback.Factory.Create(reference, reference.Close));
            builder.AddComponentReferenceCapture(6, inst =>
            {
                reference.InjectOverlay((MudOverlay)inst);
            });
            builder.CloseComponent();
        });
        
        reference.InjectRenderFragment(content);

        // Handlers are started but their Tasks are not awaited. The wait below is what holds
        // ShowAsync until rendering completes.
        OverlayInstanceAdd?.Invoke(reference);
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        // If rendering does not report completion within 5 seconds, the source is set to false.
        // The bool is discarded, so the reference is returned in either case.
        var ctr = cts.Token.Register(() => reference.RenderCompleteTaskCompletionSource.TrySetResult(false));
        try
        {
            var _ = await reference.RenderCompleteTaskCompletionSource.Task;
            await NavBackManager.Add(reference.OverlayComp);

            return reference;
        }
        finally
        {
            // Disposing the registration stops a timer that fires later from touching the
            // completion source.
            await ctr.DisposeAsync();
        }
    }


    public OverlayComReference CreateReference()
    {
        // Each call gets its own id: a fixed prefix plus a snowflake id from SnowFlakeUtil.
        return new OverlayComReference("overlay_comp_" + SnowFlakeUtil.GetIdStr(), this);
    }

    public async Task Close(OverlayComReference reference)
    {
        // Closing without a result reports cancellation, with Canceled true and Data null.
        await Close(reference, OverlayResult.Cancel());
    }

    public virtual Task Close(OverlayComReference reference, OverlayResult result)
    {
        // Subscribers are started but not awaited, so the returned task is already complete.
        OverlayInstanceClose?.Invoke(reference, result);
        return Task.CompletedTask;
    }

    public virtual Task CloseAll()
    {
        OverlayInstanceClear?.Invoke();
        return Task.CompletedTask;
    }
}
