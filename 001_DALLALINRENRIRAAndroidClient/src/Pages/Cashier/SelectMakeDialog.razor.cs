using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SelectMakeDialog: BaseDialog<DialogResult>
{
    private string clearKey;
    private string handKey;
    /// <summary>
    /// Returns true so the BaseDialog shortcut key behaviour is on here.
    /// </summary>
    protected override bool EnabledShortcutKey => true;
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    /// <summary>
    /// Order line passed in by the caller; null if none is set.
    /// </summary>
    [Parameter]
    public OrderItem OrderItem { get; set; }

    /// <summary>
    /// Starts null, while the two make lists below start empty.
    /// </summary>
    private List<MakeCategory> categoryList;
    private List<MakeInfo>  makes = new();
    private string selectedCategoryId;
    private List<MakeInfo> currentMakeList=new();
}
