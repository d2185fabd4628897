using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SelectRefundDialog: BaseDialog<DialogResult>
{
    /// <summary>
    /// Starts null, so no reason is selected when the dialog opens.
    /// </summary>
    private BaseParameter selectedReason;

    protected override bool EnabledShortcutKey => true;
    [Parameter]
    public OrderItem OrderItem { get; set; }
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
    /// <summary>
    /// A separate callback from OnAcceptClick; left unset, invoking it does nothing.
    /// </summary>
    [Parameter]
    public EventCallback OnCancelClick { get; set; }
    /// <summary>
    /// Starts empty, not null.
    /// </summary>
    private List<BaseParameter> resonDataSource=new();
}
