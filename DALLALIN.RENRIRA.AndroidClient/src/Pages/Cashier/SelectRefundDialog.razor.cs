/*
 * Dialog for refunding part or all of a finished sale. Search finds the sale by trade number and
 * loads its full order. quantities maps a line Id to the quantity being returned and is filled by
 * the user or by RefundAll. RefundAmount previews the money as each line's receivable amount times
 * returned over sold quantity, e.g. 30.00 × 1 / 3 = 10.00, skipping zero-quantity lines. Submit
 * validates, calls RefundOrder, then reports the result and closes.
 */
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

    /// <summary>
    /// 原单交易号
    /// </summary>
    private string tradeNo;

    /// <summary>
    /// 原单（明细、支付）
    /// </summary>
    private OrderObject order;

    /// <summary>
    /// 明细编号 → 退货数量
    /// </summary>
    private Dictionary<string, decimal> quantities = new();

    private bool refunding;

    /// <summary>
    /// 退款金额（按退货数量占比）
    /// </summary>
    private decimal RefundAmount => order == null ? 0m : order.Items.Where(x => quantities.ContainsKey(x.Id) && x.Quantity != 0m)
        .Sum(x => OrderBusiness.ToRound(x.TotalReceivableAmonut * quantities[x.Id] / x.Quantity));

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Only enabled reasons are offered, sorted by OrderNo, and the first is preselected so
        // that Submit normally has a reason.
        resonDataSource = BusinessDataCache.Cache.GetDetailReason("refund_reason").FindAll(x => x.Enabled == 1).OrderBy(x => x.OrderNo).ToList();
        selectedReason = resonDataSource.FirstOrDefault();
    }

    /// <summary>
    /// 按交易号找本机已完成的销售单
    /// </summary>
    private async Task Search()
    {
        // Clearing first means a failed search leaves no order or quantities from the previous
        // one.
        order = null;
        quantities.Clear();
        var no = tradeNo?.Trim();
        if (string.IsNullOrEmpty(no))
        {
            await AlertDialog.ShowErrorMessage("请输入原单交易号");
            return;
        }
        // Of the orders with this trade number, only the first that is a sale in the Finished
        // state is taken.
        var found = (await Invoke(() => OrderBusiness.Instance.GetOrderByTradeNo(no)) ?? new List<OrderObject>())
            .Find(x => x.CashierAction == CashierAction.销售 && x.OrderStatus == OrderStatus.Finished);
        if (found == null)
        {
            await AlertDialog.ShowErrorMessage($"找不到交易号为[{no}]的已完成销售单");
            return;
        }
        order = await Invoke(() => OrderBusiness.Instance.BuilderOrderObject(found.Id));
        // An order where no line has refundable quantity left is cleared after the message.
        if (order != null && !order.Items.Exists(x => OrderBusiness.RefundableQuantity(x) > 0m))
        {
            await AlertDialog.ShowErrorMessage("该单的商品已全部退货");
            order = null;
        }
    }

    /// <summary>
    /// 全部退货：每个明细退还可退的数量
    /// </summary>
    private void RefundAll()
    {
        // Binding rows are skipped, and any quantity already typed for a line is overwritten with
        // its full refundable quantity.
        foreach (var item in order.Items.FindAll(x => x.RowType != OrderRowType.Binding && OrderBusiness.RefundableQuantity(x) > 0m))
        {
            quantities[item.Id] = OrderBusiness.RefundableQuantity(item);
        }
    }

    /// <summary>
    /// 退货：生成退货单、原路退款、打印；退货单由上传任务上传
    /// </summary>
    public override async Task Submit()
    {
        // refunding blocks a second submit while RefundOrder is running.
        if (order == null || refunding)
        {
            return;
        }
        if (!quantities.Values.Any(x => x > 0m))
        {
            await AlertDialog.ShowErrorMessage("请输入退货数量");
            return;
        }
        if (selectedReason == null)
        {
            await AlertDialog.ShowErrorMessage("请选择退货原因");
            return;
        }
        refunding = true;
        // Zero entries are dropped so RefundOrder sees only the lines really being returned.
        var result = await Invoke(() => OrderBusiness.Instance.RefundOrder(order, quantities.Where(x => x.Value > 0m).ToDictionary(x => x.Key, x => x.Value), selectedReason.Name));
        refunding = false;
        // A null result reloads the original order by its Id, so any refund already recorded shows
        // up; quantities stay as typed.
        if (result == null)
        {
            //退款中途失败：重新读原单
            var id = order.Id;
            order = await Invoke(() => OrderBusiness.Instance.BuilderOrderObject(id));
            return;
        }
        if (!result.Item1)
        {
            await AlertDialog.ShowErrorMessage(result.Item2);
            return;
        }
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, result.Item3));
        // Refund amounts are negated for display, so a ReceivableAmount of -10 shows as 10.00.
        await AlertDialog.ShowConfirm($"退货成功，退款{-result.Item3.ReceivableAmount:0.00}元：{string.Join("，", result.Item3.Pays.Select(x => $"{x.Name} {-x.PaidAmount:0.00}"))}", "退货", false);
        await Close(DialogResult.Yes);
    }

    private async Task Cancel()
    {
        // The cancel callback runs before the dialog closes with No.
        await OnCancelClick.InvokeAsync();
        await Close(DialogResult.No);
    }
}
