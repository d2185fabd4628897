/*
 * Selectable list of times-count schemes; Select stores the clicked scheme and raises
 * SelectedSchemeChanged, so a parent can bind SelectedScheme two ways.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class TimesCountSchemeComp : BaseComponent
{
    /// <summary>
    /// Defaults to an empty list; SelectedScheme stays null until one is chosen.
    /// </summary>
    [Parameter]
    public List<TimesCountScheme> Schemes { get; set; } = new();

    [Parameter]
    public TimesCountScheme? SelectedScheme { get; set; }

    [Parameter]
    public EventCallback<TimesCountScheme> SelectedSchemeChanged { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private async Task Select(TimesCountScheme scheme)
    {
        // Set locally first, so the selection shows even if the parent does not bind it.
        SelectedScheme = scheme;
        await SelectedSchemeChanged.InvokeAsync(scheme);
    }
}
