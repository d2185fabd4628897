/*
 * Code-behind for the Main component. It receives the JS runtime, KeyService and NavigationManager
 * by injection, and its initialization defers entirely to the base class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

namespace DALLALIN.RENRIRA.AndroidClient;

public partial class Main : IDisposable
{
    /// <summary>
    /// The null! initializers silence nullable warnings, because Blazor sets injected properties
    /// before OnInitializedAsync runs.
    /// </summary>
    [Inject] private IJSRuntime jsRuntime { get; set; } = null!;
    [Inject] private KeyService KeyService { get; set; } = null!;
    [Inject] private NavigationManager navigationManager { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    public void Dispose()
    {
    }
}
