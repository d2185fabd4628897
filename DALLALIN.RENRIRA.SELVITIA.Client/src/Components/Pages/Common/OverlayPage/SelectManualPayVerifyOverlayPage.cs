/*
 * Shows a searchable, paged list of unfinished online payments and lets the user verify one by
 * hand. The BusType and BatchId parameters are copied into one shared query request, which both
 * the search callback and the paging callback reuse, so the keyword and page number persist
 * between calls. On confirm, the selection and the amount are checked first. The payment is then
 * queried and its status updated, and OnPaid or OnReturn is called depending on BusType before the
 * overlay closes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 待核销选择窗口
    /// </summary>
    public class SelectManualPayVerifyOverlayPage<T, R> : SelectForPagingOverlayPage<OnlinePaySimpleVModel>
        where T : BasePayRequest
        where R : class
    {
        #region 服务注册

        [Inject]
        public OnlinePayService OnlinePayService { get; set; }

        #endregion

        #region Parameter

        [Parameter]
        public PayBusType BusType { get; set; }

        [Parameter]
        public string BatchId { get; set; }

        [Parameter]
        public decimal PayAmount { get; set; }

        /// <summary>
        /// Called after a successful verification when BusType is 销售, with the selected payment's
        /// busParam JSON deserialized into T.
        /// </summary>
        [Parameter]
        public Func<T, Task<bool>> OnPaid { get; set; }

        /// <summary>
        /// Called after a successful verification for any other BusType, with the typed BusResult
        /// of the status update.
        /// </summary>
        [Parameter]
        public Func<R, Task<bool>> OnReturn { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// 查询条件
        /// </summary>
        private OnlinePayQueryRequest Request { get; set; } = new OnlinePayQueryRequest();

        #endregion

        #region 构造方法

        /// <summary>
        /// Wires the base selector's query, paging and equality callbacks and sets the list styling
        /// and item template. This runs before any parameter value is assigned.
        /// </summary>
        public SelectManualPayVerifyOverlayPage()
        {
            this.Title = "手工核销";
            this.Placeholder = "单号";
            this.OnQueryData = QueryData;
            this.OnListPaging = OnPaging;
            this.IsEquals = OnIsEquals;
            this.ListClass = "order-list";
            this.ListItemClass = "order-list__item";
            this.ListItemActiveClass = "order-list__item--active";
            this.ItemTemplate = RenderHelper.GetListItemFragment<SelectManualPayVerifyItemComp, OnlinePaySimpleVModel>();
        }

        #endregion

        #region 事件

        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // The parameters are copied here rather than in the constructor because their values
            // are only set after construction.
            Request.busType = BusType;
            Request.batchId = BatchId;
            await base.OnInitializedAsync();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 判断实体是否相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool OnIsEquals(OnlinePaySimpleVModel? x, OnlinePaySimpleVModel? y)
        {
            // Compares by id only. Two nulls, or two items whose ids are both null, count as
            // equal.
            return x?.id == y?.id;
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <returns></returns>
        private async Task<PageData<OnlinePaySimpleVModel>?> OnPaging(int step)
        {
            // Moves the shared page number by step: for example, page 2 with step 1 queries page
            // 3. The keyword stays from the last search.
            Request.pageNumber = Request.pageNumber + step;
            return await OnlinePayService.QueryUnfinishedOnlinePay(Request);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="keyword">关键词</param>
        private async Task<PageData<OnlinePaySimpleVModel>?> QueryData(string keyword)
        {
            Request.keyword = keyword;
            // A new keyword always restarts at page 1.
            Request.pageNumber = 1;
            return await OnlinePayService.QueryUnfinishedOnlinePay(Request);
        }

        /// <summary>
        /// 确认
        /// </summary>
        protected override async Task OnSubmit()
        {
            // 提交校验
            var result = await this.Invoke(() =>
            {
                this.ThrowMsgExIF(SelectedItem == null, "请选择要核销的记录");
                this.ThrowMsgExIF(PayAmount != SelectedItem.payAmount, "支付金额不一致，不允许核销");
                return Task.CompletedTask;
            });
            // When validation does not pass, the method returns before any service call and the
            // overlay stays open.
            if (!result)
            {
                return;
            }
            // 核销业务
            var isSuccess = await this.InvokeInLoading(async () =>
            {
                // The payment's state is looked up by merchant code, business type and trade
                // number. That result goes straight into UpdateOnlinePayStatus, so the update
                // always follows this query.
                var result = await OnlinePayService.VelviNixQuery(SelectedItem.lorratecMerchantCode, SelectedItem.busType, SelectedItem.payTradeNo);
                var response = await OnlinePayService.UpdateOnlinePayStatus<R>(result);
                if (response.IsBusSuccess)
                {
                    await this.ShowInfo("核销成功");
                    // This branch tests the page's BusType parameter, not the selected item's
                    // busType.
                    if (BusType == PayBusType.销售)
                    {
                        if (OnPaid != null)
                        {
                            await OnPaid.Invoke(JsonConvert.DeserializeObject<T>(SelectedItem.busParam));
                        }
                    }
                    else if (OnReturn != null)
                    {
                        await OnReturn.Invoke(response.BusResult);
                    }
                }
                else
                {
                    this.ThrowMsgEx(response.ErrMsg);
                }

            });
            // The overlay closes with true only when InvokeInLoading reports success; the flags
            // returned by OnPaid and OnReturn play no part here.
            if (isSuccess)
            {
                await this.Close(true);
            }
        }

        #endregion

        /// <summary>
        /// Wraps the base Content in a deep-selector div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "deep-selector");
            __builder.AddContent(2, Content);
            __builder.CloseElement();
        }
    }
}
