using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
	/// 寄存商品流水
	/// </summary>
	public partial class ReportDepositProductQty : BaseComponent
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
        /// 商品类别树形控件值
        /// </summary>
        private List<TreeViewItem<TreeData>> productCategory { get; set; } = null;
        /// <summary>
        /// 商品品牌
        /// </summary>
        private List<SelectedItem> productBrands { get; set; } = null;
        /// <summary>
        /// 商品类别
        /// </summary>
        private TreeData category { get; set; } = null;
        /// <summary>
        /// 寄存门店
        /// </summary>
        private List<SelectedItem> stores { get; set; } = null;
        /// <summary>
        /// 寄存门店
        /// </summary>
        private string storeId { get; set; } = null;
        /// <summary>
        /// 商品名称
        /// </summary>
        private string productName { get; set; } = "";
        /// <summary>
        /// 商品条码
        /// </summary>
        private string barCode { get; set; } = "";
        /// <summary>
        /// 附属单位编码
        /// </summary>
        private string subNo { get; set; } = "";
        /// <summary>
        /// 商品品牌
        /// </summary>
        private string brandId { get; set; } = null;
        /// <summary>
        /// 列表数据
        /// </summary>
        private List<DepositProductInfo> listData { get; set; } = null;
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
        /// 页面加载
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // After the base initialization the filter lists and the first page load. storeId, brandId and category start
            // null while productName, barCode and subNo start empty, so the null and empty cases
            // must be treated alike when these are used as filters. Paging starts at page 1 with
            // 20 rows per page, and listData stays null until loaded.
            await base.OnInitializedAsync();
            stores = await BusinessDataService.GetStores();
            productBrands = BusinessDataService.GetBrands();
            productCategory = BusinessDataService.GetCategoryTree();
            category = productCategory[0].Value;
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
            var result = await Invoke(() => new DepositOrderApi().DepositProductQty(storeId, category?.Key, brandId, barCode, productName, subNo,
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
