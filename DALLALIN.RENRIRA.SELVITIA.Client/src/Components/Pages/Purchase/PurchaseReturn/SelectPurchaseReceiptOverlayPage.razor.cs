/*
 * Provides a paged search overlay for choosing a purchase receipt, with each row held as a
 * dictionary. The constructor wires the base SelectForPagingOverlayPage to OnSearch, OnPaging and
 * OnIsEquals and sets its title and CSS classes. OnInitializedAsync fills a single shared
 * RequestData with a one-year date window and the supplier and warehouse filters. Both the search
 * and paging callbacks then mutate that same object and send it to PurchaseReceiptService, so
 * keyword, filters and page number carry over between calls.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReturn
{
    public class SelectPurchaseReceiptOverlayPage : SelectForPagingOverlayPage<Dictionary<string, object>>
    {
        #region 依赖注入

        /// <inheritdoc/>
        [Inject]
        private PurchaseReceiptService PurchaseReceiptService { get; set; }

        #endregion

        #region 页面参数

        /// <summary>
        /// 供应商ID
        /// </summary>
        [Parameter]
        public long SupplierId { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        [Parameter]
        public long WarehouseId { get; set; }

        #endregion

        #region 字段属性

        /// <summary>
        /// 请求查询参数
        /// </summary>
        private PurchaseTicketQueryRequest RequestData { get; set; } = new PurchaseTicketQueryRequest();

        #endregion

        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        public SelectPurchaseReceiptOverlayPage()
        {
            Title = "选择采购入库单";
            Placeholder = "采购入库单";
            OnQueryData = OnSearch;
            OnListPaging = OnPaging;
            ListClass = "b-select-order-list";
            ListItemClass = "b-order-item b-order-item--select";
            IsEquals = OnIsEquals;
        }

        #endregion

        #region 加载

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        protected override Task OnInitializedAsync()
        {
            var today = DateTime.Today;
            // The window runs from 365 days before today up to midnight of tomorrow minus one
            // second, that is 23:59:59 today, so receipts made today are included.
            RequestData.startTime = today.AddDays(-365).Date;
            RequestData.endTime = today.Date.AddDays(1).AddSeconds(-1);

            // The filters are copied from the parameters only here, during initialization.
            RequestData.supplierId = SupplierId;
            RequestData.warehouseId = WarehouseId;

            return base.OnInitializedAsync();
        }

        #endregion

        #region 渲染

        /// <summary>
        /// 渲染内容
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Only the base component's Content is rendered; this page adds no markup of its own.
            builder.AddContent(0, Content);
        }

        #endregion

        #region 事件

        /// <summary>
        /// 高级数据比较
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool OnIsEquals(Dictionary<string, object> x, Dictionary<string, object> y)
        {
            // A null dictionary or a missing id both yield null through the null-conditional
            // chain.
            long? id1 = x?.GetValueOrDefault("id")?.ToLong();
            long? id2 = y?.GetValueOrDefault("id")?.ToLong();
            
            // Two rows match when both ids are absent, or when both are present and equal. The
            // HasValue check keeps an absent id from matching a real id of 0: with x null and y id
            // 0, both defaults are 0 but HasValue differs, so the result is false.
            return id1.GetValueOrDefault() == id2.GetValueOrDefault() && id1.HasValue == id2.HasValue;
        }

        /// <summary>
        /// 列表下一页
        /// </summary>
        /// <param name="step">步进</param>
        /// <returns></returns>
        private async Task<Model.ViewModels.Api.PageData<Dictionary<string, object>>> OnPaging(int step)
        {
            // The page number moves by step, for example page 1 with step 1 requests page 2, and
            // the keyword from the last search stays in RequestData.
            RequestData.pageNumber += step;
            return await PurchaseReceiptService.PurchaseReceiptListReference(RequestData);
        }

        /// <summary>
        /// 查询文本触发
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <returns></returns>
        private async Task<Model.ViewModels.Api.PageData<Dictionary<string, object>>> OnSearch(string keyword)
        {
            // A new keyword always restarts from page 1, so paging continues from the first page
            // of the new results.
            RequestData.ticketNo = keyword;
            RequestData.pageNumber = 1;
            
            return await PurchaseReceiptService.PurchaseReceiptListReference(RequestData);
        }

        #endregion
    }
}
