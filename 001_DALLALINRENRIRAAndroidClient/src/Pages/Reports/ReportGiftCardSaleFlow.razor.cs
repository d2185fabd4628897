using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
        /// BasePage does all of the initialization. worker starts at "0" and the number filters
        /// start empty. listData and summaryData are null until loaded, so anything that shows them
        /// must handle null. Paging starts at page 1 with 20 rows per page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // This page adds no startup steps of its own beyond the base call.
            await base.OnInitializedAsync();
        }
    }
}
