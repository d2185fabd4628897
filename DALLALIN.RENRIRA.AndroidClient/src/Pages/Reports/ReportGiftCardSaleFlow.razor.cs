using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    /// <summary>
    ///礼品卡销售流水
    /// </summary>
    [Route("/report-giftcardsaleflow")]
    public partial class ReportGiftCardSaleFlow : BasePage
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime endTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 结账人列表集合
        /// </summary>
        private IList<SelectedItem> allWorkers { get; set; } = null;
        /// <summary>
        /// 结账人
        /// </summary>
        private string worker { get; set; } = "0";
        /// <summary>
        /// 单据编号
        /// </summary>
        private string tradeNo { get; set; } = "";
        /// <summary>
        /// 多支付编号
        /// </summary>
        private string payNo { get; set; } = "";
        /// <summary>
        /// 兑换券编码
        /// </summary>
        private string voucheNo { get; set; } = "";
        /// <summary>
        /// 卡号
        /// </summary>
        private string cardNo { get; set; } = "";
        /// <summary>
        /// 列表数据
        /// </summary>
        private List<ReportGiftCardSaleFlowData> listData { get; set; } = null;
        /// <summary>
        /// 汇总数据
        /// </summary>
        private ReportGiftCardSaleFlowSummary summaryData { get; set; } = null;
        /// <summary>
        /// 分页数量
        /// </summary>
        private int pageCount { get; set; } = 0;
        /// <summary>
        /// 分页索引
        /// </summary>
        private int pageIndex { get; set; } = 1;
        /// <summary>
        /// 每页大小
        /// </summary>
        private int pageSize { get; set; } = 20;
        /// <summary>
        /// 是否正在加载数据
        /// </summary>
        private bool isLoading { get; set; } = false;

        /// <summary>
        /// After the base initialization the cashiers and the first page load. worker starts at "0"
        /// (all) and the number filters start empty. listData and summaryData are null until loaded,
        /// so anything that shows them must handle null. Paging starts at page 1 with 20 rows per page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            allWorkers = await BusinessDataService.GetWorkers();
            await Search();
        }

        /// <summary>
        /// 业务数据服务类
        /// </summary>
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 按单据编号、凭证号查本店的礼品卡交易，再按时间、收银员、多支付编号与卡号筛选，合计后取一页
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var result = await Invoke(() => new MemberApi().GiftCardTradeQuery(voucheNo?.Trim(), tradeNo?.Trim()));
            var begin = beginTime.Date;
            var end = endTime.Date.AddDays(1);
            var rows = (result?.Trades ?? new List<GiftCardPayResponse>())
                .Where(x => DateTime.TryParse(x.TradeTime, out var time) && time >= begin && time < end)
                .Where(x => string.IsNullOrEmpty(worker) || worker == "0" || x.WorkerNo == worker)
                .Where(x => string.IsNullOrWhiteSpace(payNo) || x.PayNo == payNo.Trim())
                .Where(x => string.IsNullOrWhiteSpace(cardNo) || (x.CardNo ?? "").Contains(cardNo.Trim()))
                .Select(x => x.CopyFrom<GiftCardPayResponse, ReportGiftCardSaleFlowData>())
                .ToList();
            summaryData = new ReportGiftCardSaleFlowSummary
            {
                SaleCount = rows.Count(x => x.TradeType == "售卡"),
                SaleAmount = rows.Where(x => x.TradeType == "售卡").Sum(x => x.TotalAmount),
                PayCount = rows.Count(x => x.TradeType == "支付"),
                PayAmount = rows.Where(x => x.TradeType == "支付").Sum(x => x.TotalAmount),
            };
            pageCount = (rows.Count + pageSize - 1) / pageSize;
            listData = rows.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }
    }
}
