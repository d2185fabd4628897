/*
 * Lists Plus member recharge schemes and lets one be picked, passing it back through
 * SelectedScheme and SelectedSchemeChanged for two-way binding.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class PlusRechargeSchemeComp : BaseComponent
{
    [Parameter]
    public List<PlusMemberRechargeScheme> Schemes { get; set; } = new();

    [Parameter]
    public PlusMemberRechargeScheme? SelectedScheme { get; set; }

    [Parameter]
    public EventCallback<PlusMemberRechargeScheme> SelectedSchemeChanged { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private async Task Select(PlusMemberRechargeScheme scheme)
    {
        // Keeps the pick locally, then tells the parent; with no listener set, the callback does
        // nothing.
        SelectedScheme = scheme;
        await SelectedSchemeChanged.InvokeAsync(scheme);
    }
}
