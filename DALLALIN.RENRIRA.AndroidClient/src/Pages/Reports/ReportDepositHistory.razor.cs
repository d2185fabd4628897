using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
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
    /// 寄存记录
    /// </summary>
    public partial class ReportDepositHistory : BaseComponent
    {
        #region 列表
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime endTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 寄存门店
        /// </summary>
        private List<SelectedItem> stores { get; set; }
        /// <summary>
        /// 打印操作人
        /// </summary>
        private IList<SelectedItem> workers { get; set; }
        /// <summary>
        /// 寄存门店ID
        /// </summary>
        private string storeId { get; set; }
        /// <summary>
        /// 打印条码人
        /// </summary>
        private string worker { get; set; }
        /// <summary>
        /// 寄存单号
        /// </summary>
        private string ticketNo { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        private string mobile { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        private string status { get; set; }
        /// <summary>
        /// 当前选中项目
        /// </summary>
        private DepositRecordInfo currentSelected { get; set; } = null;
        /// <summary>
        /// 寄存明细
        /// </summary>
        private List<DepositRecordDetail> currentSelectedDetails { get; set; } = null;
        /// <summary>
        /// 寄存列表数据
        /// </summary>
        private List<DepositRecordInfo> listData { get; set; } = null;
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
        #endregion

        #region 加载器
        /// <summary>
        /// After the base initialization the filter lists and the first page load. The string filters have no initializer, so
        /// storeId, worker, ticketNo, mobile and status are null, not empty. currentSelected, its
        /// details and listData are also null until loaded. Paging starts at page 1 with 20 rows
        /// per page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // beginTime and endTime are separate DateTime.Now reads and may differ by a few ticks.
            // Both are whole days in the query.
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            workers = await BusinessDataService.GetWorkers();
            await Search();
        }
        #endregion

        #region 查询
        private Task Search() => GoPage(1);

        /// <summary>
        /// 查一页
        /// </summary>
        private async Task GoPage(int index)
        {
            pageIndex = index;
            isLoading = true;
            var result = await Invoke(() => new DepositOrderApi().DepositRecordRpt(new DepositRecordParam
            {
                StoreId = storeId,
                WorkerNo = worker,
                TradeNo = ticketNo,
                Mobile = mobile,
                DepositType = status,
                StartTime = beginTime.ToString("yyyy-MM-dd 00:00:00"),
                EndTime = endTime.ToString("yyyy-MM-dd 23:59:59"),
                PageNumber = pageIndex.ToString(),
                PageSize = pageSize.ToString()
            }));
            listData = result?.ListData ?? new();
            pageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            currentSelected = null;
            currentSelectedDetails = null;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
        }

        /// <summary>
        /// 选中一条寄存记录，显示其明细
        /// </summary>
        private void SelectRow(DepositRecordInfo row)
        {
            currentSelected = row;
            currentSelectedDetails = row.Items ?? new List<DepositRecordDetail>();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 业务数据服务类
        /// </summary>
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        #endregion
    }
}
