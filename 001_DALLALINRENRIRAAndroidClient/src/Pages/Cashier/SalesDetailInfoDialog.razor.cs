using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using BootstrapBlazor.Components;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SalesDetailInfoDialog:BaseDialog<DialogResult>
{
    private string salesNo;
    private string salesName ;
    /// <summary>
    /// Returns true so the shortcut key behaviour of BaseDialog is on for this dialog.
    /// </summary>
    protected override bool EnabledShortcutKey => true;
    private string cancelKey;

    /// <summary>
    /// Set by the caller; Blazor assigns parameters before initialization runs.
    /// </summary>
    [Parameter]
    public Worker Sales { get; set; }
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
}
