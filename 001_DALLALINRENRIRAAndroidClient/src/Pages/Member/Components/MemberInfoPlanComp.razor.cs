using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public class MemberInfoPlanComp : BaseComponent
{
    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }



    [Parameter]
    public MemberCard Card { get; set; } = new();

    [Parameter]
    public EventCallback<MemberCard> CardChanged { get; set; }

    [Parameter]
    public bool ShowBtn { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
}
