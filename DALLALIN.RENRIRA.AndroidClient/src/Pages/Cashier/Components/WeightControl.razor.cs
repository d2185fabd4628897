/*
 * Shows the scale's weight and status on the cashier screen. On init it subscribes to the weight
 * and status notifications, starts the scale engine and reads the current values. Each
 * notification updates the fields and calls Refresh, which allows rendering and re-renders through
 * the dispatcher. ShowProduct sets the product line for the current weight, and Dispose removes
 * both subscriptions.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

using BootstrapBlazor.Components;
using Color = BootstrapBlazor.Components.Color;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;

public partial class WeightControl:BaseComponent,IDisposable
{
    private Color color;
    private string statusName;
    private string price;
    private string amount;
    private string weightNumUnit;
    private string weightNum;
    private string productName;
    private string weightStatusColor;
    private WeightStatusEnum WeightStatus;
    private decimal Weight;

    /// <summary>
    /// Starts false, unlike ProductCategoryControl and ShopingCartList, where it starts true.
    /// </summary>
    private bool shouldRender;

    /// <summary>
    /// 电子秤的状态
    /// </summary>
    public WeightStatusEnum Status => WeightStatus;

    /// <summary>
    /// 电子秤的重量（千克）
    /// </summary>
    public decimal CurrentWeight => Weight;

    /// <summary>
    /// 重量稳定且大于0时才能取重
    /// </summary>
    public bool IsStable => WeightStatus == WeightStatusEnum.稳定 && Weight > 0m;

    /// <summary>
    /// 启动电子秤（没有设置电子秤时状态为无称），接收重量与状态
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Subscribing before StartEngine means notifications sent while the engine starts are not
        // missed.
        EventsManager.MsgEvent.Receive(BusinessConsts.STEELYARD_WEIGHT_NOTIFY, OnWeight, this);
        EventsManager.MsgEvent.Receive(BusinessConsts.STEELYARD_STATUS_NOTIFY, OnStatus, this);
        await WeightUtils.Instance.StartEngine();
        Weight = WeightUtils.Instance.Weight;
        ShowStatus(WeightUtils.Instance.Status);
    }

    /// <summary>
    /// Blazor always performs the first render, so this only holds back later renders until Refresh
    /// has run.
    /// </summary>
    protected override bool ShouldRender() => shouldRender;

    private Task OnWeight(object sender, EventsManager.MsgEventArgs args)
    {
        // Data must be a boxed decimal; the unboxing cast throws on any other type.
        Weight = (decimal)args.Data;
        return Refresh();
    }

    private Task OnStatus(object sender, EventsManager.MsgEventArgs args)
    {
        ShowStatus((WeightStatusEnum)args.Data);
        return Refresh();
    }

    private void ShowStatus(WeightStatusEnum status)
    {
        WeightStatus = status;
        // Any status other than stable turns the label red and the badge Danger.
        statusName = status == WeightStatusEnum.无称 ? "未连接电子秤" : status.ToString();
        weightStatusColor = status == WeightStatusEnum.稳定 ? "#28a745" : "#dc3545";
        color = status == WeightStatusEnum.稳定 ? Color.Success : Color.Danger;
        // Weights are formatted to three places, so 1.2 kg shows as "1.200".
        weightNum = Weight.ToString("0.000");
        weightNumUnit = "kg";
    }

    /// <summary>
    /// 显示正在称重的商品：单价与按当前重量的金额
    /// </summary>
    public void ShowProduct(string name, decimal salePrice)
    {
        productName = name;
        price = salePrice.ToString("0.00");
        // The amount uses the weight at the moment of this call; OnWeight later updates only
        // weightNum, not amount. Example: 12.80 × 0.455 = 5.824 before rounding to two places.
        amount = OrderUtils.ToRound(salePrice * Weight, 2).ToString("0.00");
        // The returned task is not awaited, so this method returns before the render completes.
        Refresh();
    }

    private Task Refresh()
    {
        weightNum = Weight.ToString("0.000");
        shouldRender = true;
        return InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        EventsManager.MsgEvent.RemoveListener(BusinessConsts.STEELYARD_WEIGHT_NOTIFY, OnWeight, this);
        EventsManager.MsgEvent.RemoveListener(BusinessConsts.STEELYARD_STATUS_NOTIFY, OnStatus, this);
    }
}
