using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public class MemberTagPlanComp : BaseComponent
{
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberOperation Operation { get; set; }

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }

    /// <summary>
    /// Both lists start empty, so rendering before they are filled shows no tags instead of
    /// throwing.
    /// </summary>
    private List<MemberTag> tags = new();
    private List<MemberTagGroup> tagGroups = new();
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }
}
