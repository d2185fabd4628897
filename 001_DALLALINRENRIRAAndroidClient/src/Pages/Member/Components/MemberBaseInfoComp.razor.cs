using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;

public class MemberBaseInfoComp : BaseComponent
{
    /// <summary>
    /// Renders a literal "*" so required-field labels share one marker.
    /// </summary>
    private RenderFragment Required = builder => builder.AddContent(0, "*");

    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public MemberOperation Operation { get; set; } 

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }

    private  bool memberCardEqualMemberNo;
    private bool forceMemberCardNo;
    private bool openMemberNoPassword;
    private bool checkMemberPhone;
    private bool openMemberNoPhone;
    private bool openMemberNoName;

    private List<BootstrapBlazor.Components.SelectedItem> cardTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCardType;

    /// <summary>
    /// Static, so the card type survives across instances of this component and is shared by all of
    /// them; DisabledForCard depends on it.
    /// </summary>
    private static BootstrapBlazor.Components.SelectedItem? lastCardType;

    private List<BootstrapBlazor.Components.SelectedItem> memberLevels = new();
    private BootstrapBlazor.Components.SelectedItem? selectedMemberLevel;


    private List<BootstrapBlazor.Components.SelectedItem> sexs = new();
    private BootstrapBlazor.Components.SelectedItem? selectedSex;

    private List<BootstrapBlazor.Components.SelectedItem> memberTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedMemberType;

    private List<BootstrapBlazor.Components.SelectedItem> workers = new();
    private BootstrapBlazor.Components.SelectedItem? selectedWorker;

    private List<BootstrapBlazor.Components.SelectedItem> cryTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCryType;

    private List<BootstrapBlazor.Components.SelectedItem> calendars = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCalendar;

    private DateTime Birthday { get; set; }
    private string? password;
    private string? rePassword;
    private bool isEntryCard;

    /// <summary>
    /// Card fields are editable only when adding a card, adding a card with a member, or adding an
    /// accessory card once lastCardType has been set. An accessory card with no remembered type
    /// stays locked.
    /// </summary>
    private bool DisabledForCard => !(this.Operation == MemberOperation.AddCard || this.Operation == MemberOperation.AddCardAndMember || (this.Operation == MemberOperation.AccessoryCard && lastCardType is not null));
    /// <summary>
    /// Member fields are editable only when a card and a member are added together.
    /// </summary>
    private bool DisabledForMember => this.Operation != MemberOperation.AddCardAndMember;


    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private Task RetryReadNewCard()
    {

        return Task.CompletedTask;
    }
}
