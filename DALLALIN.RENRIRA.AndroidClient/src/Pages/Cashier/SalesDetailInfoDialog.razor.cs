/*
 * Dialog that shows the current salesperson's number and name. Its cancel action reports Cancel
 * with the salesperson to the parent, then closes with Yes.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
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
    protected override bool EnabledShortcutKey => true;
    private string cancelKey;

    [Parameter]
    public Worker Sales { get; set; }
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Copied once at initialization; a null Sales leaves both fields null.
        salesNo = Sales?.No;
        salesName = Sales?.Name;
    }

    /// <summary>
    /// 取消营业员
    /// </summary>
    private async Task CancelSales()
    {
        // The parent callback is awaited before the dialog closes.
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, Sales, TransparentAction.Cancel));
        await Close(DialogResult.Yes);
    }
}
