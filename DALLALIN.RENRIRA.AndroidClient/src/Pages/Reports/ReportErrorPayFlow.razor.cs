using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    /// <summary>
    /// 不平线上支付
    /// </summary>
    [Route("/report-errorpay")]
    public partial class ReportErrorPayFlow : BasePage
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
        /// 业务类型列表集合
        /// </summary>
        private IList<SelectedItem> allBusType { get; set; } = null;
        /// <summary>
        /// 结账人列表集合
        /// </summary>
        private IList<SelectedItem> allWorkers { get; set; } = null;
        /// <summary>
        /// 业务类型
        /// </summary>
        private string busType { get; set; } = "";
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
        /// 列表数据
        /// </summary>
        private List<OnLinePayLog> listData { get; set; } = null;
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
        /// Loads the filters and the first page. busType starts empty but worker starts at "0",
        /// so the two filters use different starting forms. tradeNo, payNo and voucheNo start
        /// empty, and paging starts at page 1 with 20 rows per page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            allBusType = Enum.GetValues<OnLinePayBusTypeEnum>().Select(x => new SelectedItem(((int)x).ToString(), x.ToString()))
                .Prepend(new SelectedItem("", "全部业务")).ToList();
            allWorkers = await BusinessDataService.GetWorkers("全部结账人");
            await Search();
        }

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        private Task SetDates((DateTime, DateTime) range)
        {
            (beginTime, endTime) = range;
            return Search();
        }

        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页本机不平的线上支付
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var business = SaleReportBusiness.Instance;
            var type = BusinessDataService.Filter(busType) == null ? (OnLinePayBusTypeEnum?)null : (OnLinePayBusTypeEnum)int.Parse(busType);
            var workerNo = BusinessDataService.Filter(worker);
            var count = await Invoke(async () =>
            {
                listData = await business.QueryErrorPayLogs(beginTime, endTime, type, workerNo, tradeNo?.Trim(), payNo?.Trim(), voucheNo?.Trim(), pageIndex, pageSize);
                return await business.CountErrorPayLogs(beginTime, endTime, type, workerNo, tradeNo?.Trim(), payNo?.Trim(), voucheNo?.Trim());
            });
            listData ??= new List<OnLinePayLog>();
            pageCount = (count + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本页不会自行重绘
            StateHasChanged();
        }

        /// <summary>
        /// 向支付平台复查一笔支付，按结果更新流水（失败的不再列出）
        /// </summary>
        private async Task ReCheck(OnLinePayLog log)
        {
            await Invoke(() => OnLinePayLogBusiness.Instance.QueryBarcodePay(log));
            await GoPage(pageIndex);
        }
    }
}
