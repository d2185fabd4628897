/*
 * Overlay that downloads Url to FileName through FileService as soon as it initializes. A circular
 * progress ring and a whole-number percentage show progress while the download runs. On success it
 * passes the saved path to DownloadFinished; on failure it shows the error notice. In every case
 * it then closes itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

public class DownloadDialog : BaseOverlayComp
{
    /// <summary>
    /// Injected, so FileService must be registered with the service container.
    /// </summary>
    [Inject] public FileService FileService { get; set; }
    [Parameter] public string Url { get; set; }
    [Parameter] public string FileName { get; set; }

    /// <summary>
    /// Receives the full path of the saved file.
    /// </summary>
    [Parameter] public EventCallback<string> DownloadFinished { get; set; }

    /// <summary>
    /// Ranges from 0 to 100, written only by PercentChanged.
    /// </summary>
    private double Percent { get; set; }

    /// <summary>
    /// The four overrides are empty so no keyboard shortcut can close the overlay mid-download.
    /// </summary>
    protected override void RegisterKeyInputCallback()
    {
    }

    protected override void UnRegisterKeyInputCallback()
    {
    }

    protected override void OpenShortcutKey()
    {
    }

    protected override void CloseShortcutKey()
    {
    }

    protected override async Task OnInitializedAsync()
    {
        // Base initialization runs first, before the long download starts.
        await base.OnInitializedAsync();

        // A missing Url or FileName shows an error and skips the download, but the dialog still
        // closes below.
        if (StringExtend.IsNullOrEmpty(Url) || StringExtend.IsNullOrEmpty(FileName))
        {
            await ShowError("参数有误");
        }
        else
        {
            // The download runs inside OnInitializedAsync; Blazor renders the overlay at the first
            // awaited step, so progress shows while it runs.
            var (success, fullFileName, notice) =
                await FileService.DownloadAsync(Url, FileName, PercentChanged);

            if (success)
            {
                if (DownloadFinished.HasDelegate)
                {
                    await DownloadFinished.InvokeAsync(fullFileName);
                }
            }
            else
            {
                await ShowError(notice);
            }
        }

        // Reached on success, failure and bad input alike.
        await Close();
    }


    /// <summary>
    /// Progress arrives from the download's async continuations, so it is marshalled onto the
    /// renderer before updating state.
    /// </summary>
    private async Task PercentChanged(double percent)
    {
        await InvokeAsync(() =>
        {
            Percent = percent;
            StateHasChanged();
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "loading");
        __builder.OpenComponent<MudProgressCircular>(3);
        __builder.AddComponentParameter(4, "Color", MudBlazor.Color.Success);
        __builder.AddComponentParameter(5, "Rounded", true);
        __builder.AddComponentParameter(6, "Size", MudBlazor.Size.Large);
        __builder.AddComponentParameter(7, "StrokeWidth", 4);
        __builder.AddComponentParameter(8, "Value", Percent);
        __builder.CloseComponent();
        __builder.AddMarkupContent(9, "\r\n    ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "loading__text");
        __builder.AddMarkupContent(13, "已下载：");
        // Truncates, so 99.7 percent shows as 99.
        __builder.AddContent(14, (int)Percent);
        __builder.AddContent(15, "%");
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
