using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SelectSalesDialog: BaseDialog<DialogResult>
{
    private string searchTxt;
    private SelectedItem selectedType;
    /// <summary>
    /// dataSource starts empty; items stays null until it is assigned.
    /// </summary>
    private List<Worker> dataSource=new();
    private List<SelectedItem> items;
    private string chkOrderKey;
    private string chkSignleKey;
    private string searchKey;
    protected override bool EnabledShortcutKey => true;
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    /// <summary>
    /// The caller's worker; it stays null if the caller sets none.
    /// </summary>
    [Parameter]
    public Worker Selected { get; set; }
    private string SalesType;
}
