/*
 * Base for selection overlays over items of type T. It holds the shared parameters and a submit
 * step that closes the overlay with the chosen item.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using Microsoft.AspNetCore.Components;

using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;

public class BaseSelectOverlay<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseOverlayComp
{
    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public T SelectedItem { get; set; }

    [Parameter]
    public EventCallback<T> SelectedItemChanged { get; set; }

    [Parameter]
    public Func<T, string> OnGetDisplayText { get; set; }

    [Parameter]
    public RenderFragment<T> ItemTemplate { get; set; }

    [Parameter]
    public Func<T, T, bool> IsEquals { get; set; }

    [Parameter]
    public bool Required { get; set; }

    protected string Keyword { get; set; } = string.Empty;

    /// <summary>
    /// With Required set and nothing selected, an error is shown and the overlay stays open. In
    /// every other case it closes with SelectedItem, which may be null.
    /// </summary>
    protected virtual async Task OnSubmit()
    {
        if (Required)
        {
            if (SelectedItem == null)
            {
                await ShowError("请选择数据");
                return;
            }
            await Close(SelectedItem);
            return;
        }
        await Close(SelectedItem);
    }
}
