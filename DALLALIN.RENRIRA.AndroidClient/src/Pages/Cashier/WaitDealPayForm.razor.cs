/*
 * Dialog that checks an order's pending barcode payments. On init Query reads the order's unquoted
 * online pay logs, queries each one's result, sums the successful amounts and counts those still
 * waiting. It then shows a message and allows closing, and raises OnAcceptClick if anything was
 * paid.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using Microsoft.AspNetCore.Components;
using BootstrapBlazor.Components;

using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class WaitDealPayForm : BaseDialog<DialogResult>
    {
        /// <summary>
        /// _canClose and isError both start false.
        /// </summary>
        private bool _canClose = false;
        private string dealPayMsg;
        private bool isError = false;
        [Parameter]
        public OrderObject orderObject { get; set; }

        /// <summary>
        /// Plain EventCallback with no argument, unlike the TransparentEventArgs callbacks of the
        /// other dialogs.
        /// </summary>
        [Parameter]
        public EventCallback OnAcceptClick { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await Query();
        }

        /// <summary>
        /// 查询本单待确认（支付中）的付款码支付：有支付成功的交给调用方（订单用这笔支付），都确定了可以关闭
        /// </summary>
        private async Task Query()
        {
            dealPayMsg = "正在查询支付结果...";
            isError = false;
            // StateHasChanged shows the querying message before the awaited calls run.
            StateHasChanged();
            // orderObject must be set; only logs not yet quoted and in the Pay or LOGICALERROR
            // state are checked.
            var logs = (await Invoke(() => OnLinePayLogBusiness.Instance.QueryPayLogs(orderObject.TradeNo)) ?? new List<OnLinePayLog>())
                .FindAll(x => x.QuoteStatus == OnlinePayQuoteStatusEnum.UnQuoted && (x.Status == VelviNix.OrderStaus.Pay || x.Status == VelviNix.OrderStaus.LOGICALERROR));
            var paid = 0m;
            var waiting = 0;
            foreach (var log in logs)
            {
                var result = await Invoke(() => OnLinePayLogBusiness.Instance.QueryBarcodePay(log));
                // Example: results of success 10.00, needs query, and success 5.00 give paid 15.00
                // and waiting 1; a result that is neither successful nor needs a query is not
                // counted.
                if (result?.BusinessSuccessful == true) paid += result.PayAmount;
                else if (result == null || result.IsNeedQuery) waiting++;
            }
            _canClose = true;
            if (waiting > 0)
            {
                isError = true;
                dealPayMsg = $"还有{waiting}笔支付等待顾客确认，请稍后重新查询";
            }
            else
            {
                dealPayMsg = paid > 0m ? $"顾客已支付{paid:0.00}元" : "没有待确认的支付";
            }
            // OnAcceptClick runs whenever something was paid, even when other payments are still
            // waiting.
            if (paid > 0m)
            {
                await OnAcceptClick.InvokeAsync();
            }
        }
    }
}
