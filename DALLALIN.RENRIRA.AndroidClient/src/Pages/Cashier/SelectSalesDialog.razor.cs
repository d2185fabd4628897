/*
 * Dialog for assigning a salesperson either to the chosen item or to the whole order. Init sets up
 * the two scopes, defaults to the chosen item and loads all salespeople; Matched filters them by
 * number or name, and Accept returns the scope and the salesperson together as one Tuple.
 */
using DALLALIN.RENRIRA.AndroidCommon;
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

    protected override void OnInitialized()
    {
        base.OnInitialized();
        items = new List<SelectedItem>()
        {
            new SelectedItem("single", "选中的商品"),
            new SelectedItem("order", "整单"),
        };
        selectedType = items[0];
        // SalesType holds the scope value, "single" or "order", which Accept sends as the tuple's
        // first item.
        SalesType = selectedType.Value;
        dataSource = BusinessDataCache.Cache.GetAllSales();
    }

    /// <summary>
    /// 按工号、姓名筛选的营业员
    /// </summary>
    private List<Worker> Matched => string.IsNullOrWhiteSpace(searchTxt) ? dataSource
        : dataSource.FindAll(x => (x.No ?? "").Contains(searchTxt.Trim()) || (x.Name ?? "").Contains(searchTxt.Trim()));

    /// <summary>
    /// 选择营业员：交回范围（选中的商品或整单）与营业员
    /// </summary>
    private async Task Accept(Worker worker)
    {
        // The caller receives a Tuple<string, Worker>, so it must unpack the data by exactly those
        // types.
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, new Tuple<string, Worker>(SalesType, worker)));
        await Close(DialogResult.Yes);
    }
}
