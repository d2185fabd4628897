using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
    /// 临时取货记录
    /// </summary>
    public partial class ReportDepositTakeHistory : BaseComponent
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
        private string workerNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        private string productName { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        private string barCode { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        private string mobile { get; set; }
        /// <summary>
        /// 取单号
        /// </summary>
        private string takeNo { get; set; }
        /// <summary>
        /// 寄存单号
        /// </summary>
        private string depositNo { get; set; }
        /// <summary>
        /// 列表数据
        /// </summary>
        private List<DepositTakeInfo> listData { get; set; } = null;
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
        /// After the base initialization the filter lists and the first page load. None of the string filters has an
        /// initializer, so storeId, workerNo, productName, barCode, mobile, takeNo and depositNo
        /// all start null. Paging starts at page 1 with 20 rows per page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // listData stays null until loaded.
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
            var result = await Invoke(() => new DepositOrderApi().DepositTakeHistory(storeId, takeNo, depositNo, workerNo, mobile, barCode, productName,
                beginTime.ToString("yyyy-MM-dd 00:00:00"), endTime.ToString("yyyy-MM-dd 23:59:59"), pageIndex, pageSize));
            listData = result?.ListData ?? new();
            pageCount = ((result?.TotalCount ?? 0) + pageSize - 1) / pageSize;
            isLoading = false;
            // 页码由分页组件点出时，本组件不会自行重绘
            StateHasChanged();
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
