/*
 * Lists order payments one page at a time, with a total over every matching payment. GoPage builds
 * a SaleReportParam from the dates and filters, then within one Invoke loads the total into
 * summaryData before loading the page. The total's Quantity also sets the page count. SetDates and
 * Search restart at page 1.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class ReportPayFlowTrade : BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Both bounds default to today's date at midnight and are taken once, at construction.
        /// </summary>
        DateTime beginTime = DateTime.Now.Date;
        DateTime endTime = DateTime.Now.Date;
        private IList<SelectedItem> cashiers;
        private IList<SelectedItem> saleMans;
        private IList<SelectedItem> payTypes;
        /// <summary>
        /// Built in OnInitializedAsync; "" means no trade-type filter, and "4" and "2" are parsed
        /// and cast to OrderStatus in GoPage.
        /// </summary>
        private IList<SelectedItem> tradeWays;
        private string cashier;
        private string saleMan;
        private string tradeNo;
        private string memberInfo;
        private string tradeWay;
        private string payType;
        private List<ReportPayFlowTradeData> listData = new List<ReportPayFlowTradeData>();
        /// <summary>
        /// Starts as a blank instance rather than null, as the row list above starts empty.
        /// </summary>
        private ReportPayFlowTradeSummaryData summaryData = new ReportPayFlowTradeSummaryData();
        private int pageCount;
        private int pageIndex;
        private int pageSize;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Set before Search, since GoPage divides by it.
            pageSize = Consts.DEFAULT_PAGESIZE;
            cashiers = await BusinessDataService.GetWorkers("全部收银员");
            saleMans = await BusinessDataService.GetWorkers("全部营业员");
            payTypes = BusinessDataService.GetPayModes();
            tradeWays = [new SelectedItem("", "全部交易"), new SelectedItem("4", "销售"), new SelectedItem("2", "退货")];
            await Search();
        }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页本机订单的支付，合计按全部符合条件的支付
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            // Dropdown values pass through Filter. A tradeWay of "" or null gives no OrderStatus,
            // and any other value is parsed with int.Parse and cast. The text filters are trimmed
            // and stay null when unset.
            var param = new SaleReportParam
            {
                BeginTime = beginTime,
                EndTime = endTime,
                WorkerNo = BusinessDataService.Filter(cashier),
                SalesCode = BusinessDataService.Filter(saleMan),
                PayModeNo = BusinessDataService.Filter(payType),
                OrderStatus = string.IsNullOrEmpty(tradeWay) ? null : (OrderStatus)int.Parse(tradeWay),
                TradeNo = tradeNo?.Trim(),
                Member = memberInfo?.Trim(),
            };
            var business = SaleReportBusiness.Instance;
            // The total is assigned to summaryData inside the lambda before the page query runs; a
            // null result from Invoke becomes an empty list.
            listData = await Invoke(async () =>
            {
                summaryData = await business.QueryPaysTotal<ReportPayFlowTradeSummaryData>(param);
                return await business.QueryPays<ReportPayFlowTradeData>(param, pageIndex, pageSize);
            }) ?? new List<ReportPayFlowTradeData>();
            // A null total becomes a blank one, so Quantity and the sums read as their defaults.
            summaryData ??= new ReportPayFlowTradeSummaryData();
            // Rounds up: a Quantity of 41 with pageSize 20 gives (41 + 19) / 20 = 3 pages.
            pageCount = (summaryData.Quantity + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
