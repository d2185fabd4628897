/*
 * Lists online-shop and group-buy orders and lets staff accept, reject, dispatch, confirm
 * self-pickup and review return requests. LoadOrders is the single query path. Search and GoPage
 * set pageIndex before calling it, and ChangeSource swaps the status options first. The dialog
 * actions reload only when their dialog closes with Yes. A notification subscription, registered
 * on initialization and removed in Dispose, also triggers a reload. The status filter is a string
 * holding an enum's integer value, which StatusValue parses.
 */
using BootstrapBlazor.Components;
using Microsoft.Extensions.Options;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
    /// <summary>
    /// 订单列表
    /// </summary>
    public partial class TakeoutOrders : BaseComponent, IDisposable
    {
        /// <summary>
        /// 拼团订单类型
        /// </summary>
        public enum GroupbyTypeEnum
        {
            /// <summary>
            /// 选择全部
            /// </summary>
            None = -1,
            /// <summary>
            /// 待处理
            /// </summary>
            待处理 = 1,
            /// <summary>
            /// 已发货
            /// </summary>
            已发货 = 2,
            /// <summary>
            /// 已收货
            /// </summary>
            已收货 = 3
        }

        /// <summary>
        /// 外卖订单类型
        /// </summary>
        public enum TakeoutTypeEnum
        {
            /// <summary>
            /// 选择全部
            /// </summary>
            None = 0,
            /// <summary>
            /// 待处理
            /// </summary>
            待处理 = 2,
            /// <summary>
            /// 已验证待派送
            /// </summary>
            待发货 = 3,
            /// <summary>
            /// 已验证配送中
            /// </summary>
            已发货 = 4,
            /// <summary>
            /// 订单取消
            /// </summary>
            已取消 = -1,
            /// <summary>
            /// 订单完成
            /// </summary>
            已完成 = 5,
            /// <summary>
            /// 订单已退单
            /// </summary>
            已退单 = 6,
            /// <summary>
            /// 已验证待自提
            /// </summary>
            待自提 = 11,
            /// <summary>
            /// 退单申请
            /// </summary>
            退单申请 = 12
        }

        /// <summary>
        /// 外卖订单来源
        /// </summary>
        public enum TicketSourceEnum
        {
            /// <summary>
            ///  微店
            /// </summary>
            微店 = 0,
            /// <summary>
            /// 拼团
            /// </summary>
            拼团 = 1
        }


        /// <summary>
        /// 订单分页索引起始值为1
        /// </summary>
        private int pageCount { get; set; } = 0;
        /// <summary>
        /// 1-based; GoPage keeps it at 1 or above.
        /// </summary>
        private int pageIndex { get; set; } = 1;
        private int pageSize { get; set; } = 20;
        private bool isLoading { get; set; } = false;
        /// <summary>
        /// Only the list for the current source is refreshed by LoadOrders; the other list keeps
        /// its last result.
        /// </summary>
        private List<GroupbyOrder> groupbyOrders { get; set; }
        private List<TakeoutOrder> takeoutOrders { get; set; }
        /// <summary>
        /// Both dates start from DateTime.Now. The query takes whole days, from 00:00:00 of
        /// beginTime to 23:59:59 of endTime.
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        private DateTime endTime { get; set; } = DateTime.Now;
        private string keyword { get; set; } = "";

        /// <summary>
        /// Holds the status options for the current source. Each Value is the enum's integer as
        /// text; for example, TakeoutTypeEnum.待处理 gives "2".
        /// </summary>
        private List<SelectedItem> orderStuatusList { get; set; } = null;
        private TicketSourceEnum orderSource { get; set; } = TicketSourceEnum.微店;
        /// <summary>
        /// Starts as the name "None", which StatusValue cannot parse, so it falls back to the
        /// source's "all" value. OnInitializedAsync then sets it to "0".
        /// </summary>
        private string orderStatus { get; set; } = TakeoutTypeEnum.None.ToString();
        /// <summary>
        /// Summary text built in LoadOrders from the loaded orders.
        /// </summary>
        private string takeoutOrderPaiAmountText { get; set; }
        


        /// <summary>
        /// 当前选中项目
        /// </summary>
        private BaseEntity currentSelected { get; set; } = null;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            orderStuatusList = new List<SelectedItem>();
            // beginTime is set to the exact value of endTime, so the default range is one day.
            beginTime = new DateTime(endTime.Ticks);
            // The first option list follows TakeoutTypeEnum, which matches the default source 微店.
            foreach (var item in Enum.GetValues<TakeoutTypeEnum>())
            {
                orderStuatusList.Add(new SelectedItem { Text = item.ToString(), Value = ((int)item).ToString() });
            }
            orderStatus = ((int)TakeoutTypeEnum.None).ToString();
            // 新订单、退货申请的通知到达时刷新列表
            EventsManager.MsgEvent.Receive(BusinessConsts.MSG_NOTIFY, OnMsgNotify, this);
            // The notification subscription above is active before this first load, so a
            // notification during the load also triggers a reload.
            await LoadOrders();
        }

        /// <summary>
        /// One API instance is shared by every query and action of this component.
        /// </summary>
        private readonly TakeoutApi takeoutApi = new TakeoutApi();

        /// <summary>
        /// 选择的状态值（未选择时为全部）
        /// </summary>
        private int StatusValue => int.TryParse(orderStatus, out var value) ? value : (orderSource == TicketSourceEnum.拼团 ? (int)GroupbyTypeEnum.None : (int)TakeoutTypeEnum.None);

        /// <summary>
        /// Notifications can arrive off the render thread, so the reload runs through InvokeAsync.
        /// StateHasChanged is called because no UI event started this render.
        /// </summary>
        private Task OnMsgNotify(object sender, EventsManager.MsgEventArgs args)
        {
            return InvokeAsync(async () =>
            {
                await LoadOrders();
                StateHasChanged();
            });
        }

        /// <summary>
        /// 切换订单来源：状态选项换成该来源的状态
        /// </summary>
        private async Task ChangeSource(TicketSourceEnum source)
        {
            orderSource = source;
            // Switching source replaces the options with the other enum's values, so a status from
            // one source is never sent to the other source's query.
            orderStuatusList = source == TicketSourceEnum.拼团
                ? Enum.GetValues<GroupbyTypeEnum>().Select(x => new SelectedItem { Text = x.ToString(), Value = ((int)x).ToString() }).ToList()
                : Enum.GetValues<TakeoutTypeEnum>().Select(x => new SelectedItem { Text = x.ToString(), Value = ((int)x).ToString() }).ToList();
            // The selected status is reset to the first option of the new list, and Search
            // restarts at page 1.
            orderStatus = orderStuatusList[0].Value;
            await Search();
        }

        private Task Search()
        {
            // A changed filter always restarts at page 1.
            pageIndex = 1;
            return LoadOrders();
        }

        private Task GoPage(int index)
        {
            // An index of 0 or below still queries page 1.
            pageIndex = Math.Max(index, 1);
            return LoadOrders();
        }

        /// <summary>
        /// 按来源、状态查询订单：待处理的查待办列表，退单申请查退货申请单，其他按状态查订单列表
        /// </summary>
        private async Task LoadOrders()
        {
            isLoading = true;
            // For example, a beginTime and endTime on the same day cover that day from 00:00:00 to
            // 23:59:59.
            var start = beginTime.ToString("yyyy-MM-dd 00:00:00");
            var end = endTime.ToString("yyyy-MM-dd 23:59:59");
            // Read once so that the branch tests and the query calls all use the same parsed
            // status.
            var status = StatusValue;
            await Invoke(async () =>
            {
                if (orderSource == TicketSourceEnum.拼团)
                {
                    // Group-buy status 1 (待处理) uses the pending list, which takes no dates. Any
                    // other value, including -1 for all, goes to the general list with the status
                    // passed through.
                    var result = status == (int)GroupbyTypeEnum.待处理
                        ? await takeoutApi.UnDealGroupByOrderList(keyword, pageIndex, pageSize)
                        : await takeoutApi.GroupByOrderList(null, null, keyword, status, start, end, pageIndex, pageSize);
                    groupbyOrders = result?.ListData ?? new List<GroupbyOrder>();
                    // pageCount is the number of rows returned, and the text below shows it. For
                    // example, 3 orders paying 10, 20 and 5.5 give "共3单，实付合计￥35.50".
                    pageCount = groupbyOrders.Count;
                    takeoutOrderPaiAmountText = $"共{pageCount}单，实付合计￥{groupbyOrders.Sum(x => x.PaidAmount):0.00}";
                }
                else
                {
                    // Takeout status 2 uses the pending list and 12 uses the return-request list.
                    // Every other value, such as 0 for all, -1, 3 to 6 or 11, goes to the general
                    // list with the status as the filter.
                    var result = status switch
                    {
                        (int)TakeoutTypeEnum.待处理 => await takeoutApi.UnDealTakeoutOrderList(keyword, pageIndex, pageSize, start, end),
                        (int)TakeoutTypeEnum.退单申请 => await takeoutApi.ReturnTakeoutOrderList(keyword, start, end, pageIndex, pageSize),
                        _ => await takeoutApi.TakeoutOrderList(null, null, keyword, status, start, end, pageIndex, pageSize),
                    };
                    takeoutOrders = result?.ListData ?? new List<TakeoutOrder>();
                    pageCount = takeoutOrders.Count;
                    takeoutOrderPaiAmountText = $"共{pageCount}单，实付合计￥{takeoutOrders.Sum(x => x.PaidAmount):0.00}";
                }
                // Invoke needs a return value; the result is not read.
                return true;
            });
            // The selection is cleared because the reloaded list may no longer hold the selected
            // row.
            currentSelected = null;
            isLoading = false;
        }

        /// <summary>
        /// 接单：确认订单仍待处理、本地没有该订单后接单，转为本地订单保存并打印外卖小票
        /// </summary>
        private async Task Receive(TakeoutOrder order)
        {
            var done = await InvokeInLoading(async () =>
            {
                // The order is fetched again by Id so that a row that is out of date is caught;
                // only an order still in NeedHandle is accepted.
                var latest = (await takeoutApi.TakeoutOrder(order.Id)).ListData?.FirstOrDefault();
                if (latest == null || latest.OrderStatus != TakeoutOrderStatus.NeedHandle)
                {
                    throw new MessageException($"微店订单[{order.TradeNo}]已在其他POS处理");
                }
                // An order with the same trade number already stored locally stops the accept, so
                // a second local copy is not made.
                if ((await OrderBusiness.Instance.GetOrderByTradeNo(latest.TradeNo)).Count > 0)
                {
                    throw new MessageException($"微店订单[{order.TradeNo}]在本地已存在");
                }
                var received = await takeoutApi.TakeoutOrderReceive(order.Id);
                // The server answer is read by key; only a status of "1" counts as success, and
                // otherwise its message is raised.
                if (received["status"]?.ToString() != "1")
                {
                    throw new MessageException(received["message"]?.ToString());
                }
                // The tuple holds a success flag in Item1, a message in Item2 and, in Item3, the
                // local order that is handed to TakeoutOrderFinished.
                var converted = await TakeoutOrderBusiness.ConvertToOrder(latest);
                if (!converted.Item1)
                {
                    throw new MessageException(converted.Item2);
                }
                var finished = await new TakeoutOrderBusiness().TakeoutOrderFinished(converted.Item3, latest);
                if (!finished.Item1)
                {
                    throw new MessageException(finished.Item2);
                }
                return true;
            }, "正在接单...");
            // The list reloads after the accept attempt returns, so the order's current state is
            // shown.
            await LoadOrders();
        }

        /// <summary>
        /// 拒单
        /// </summary>
        private Task Reject(TakeoutOrder order)
        {
            return ShowAndReload<TakeoutRejectDialog>("拒单", order);
        }

        /// <summary>
        /// 派送（微店订单或拼团订单）
        /// </summary>
        private Task Dispatch(BaseEntity order)
        {
            return ShowAndReload<TakeoutDispatchDialog>("订单派送", order);
        }

        /// <summary>
        /// 自提确认提货（微店订单或拼团订单）
        /// </summary>
        private Task ReceiptBySelf(BaseEntity order)
        {
            return ShowAndReload<TakeoutReceiptBySelfDialog>("自提取货", order);
        }

        /// <summary>
        /// The order is passed under the key "Order", which must match the dialog's [Parameter]
        /// name. The list reloads only on Yes, which the reject and dispatch dialogs return after
        /// their API call gives a result.
        /// </summary>
        private async Task ShowAndReload<TDialog>(string title, BaseEntity order) where TDialog : BaseDialog<DialogResult>
        {
            var result = await AlertDialog.ShowDialog<TDialog, DialogResult>(new DialogCompOption
            {
                Title = title,
                Size = BootstrapBlazor.Components.Size.Medium,
                ComponentParamters = new Dictionary<string, object> { { "Order", order } }
            });
            if (result == DialogResult.Yes)
            {
                await LoadOrders();
            }
        }

        /// <summary>
        /// 退货申请审核：同意时门店审核通过后审核入库，否则拒绝
        /// </summary>
        private async Task ReturnApply(TakeoutOrder order, bool agree)
        {
            var confirm = await AlertDialog.ShowConfirm($"{(agree ? "同意" : "拒绝")}订单[{order.TradeNo}]的退货申请？");
            // Anything but an explicit Yes cancels without calling the server.
            if (confirm != DialogResult.Yes)
            {
                return;
            }
            await InvokeInLoading(async () =>
            {
                // Mode 1 agrees and 2 refuses. When the request is agreed, the apply call follows
                // only after this review call.
                await takeoutApi.TakeoutOrderReturn(order.Id, agree ? 1 : 2);
                if (agree)
                {
                    await takeoutApi.TakeoutOrderReturnApply(order.Id);
                }
                return true;
            });
            await LoadOrders();
        }

        /// <summary>
        /// Maps the delivery mode to display text; any value not listed shows 商家配送.
        /// </summary>
        private static string PostWayText(PostWay postWay) => postWay switch
        {
            PostWay.SelfPickedUp => "到店自提",
            PostWay.Ours => "平台配送",
            PostWay.堂食 => "堂食",
            _ => "商家配送",
        };

        public void Dispose()
        {
            // Must match the Receive call in OnInitializedAsync, or notifications keep reloading a
            // disposed component.
            EventsManager.MsgEvent.RemoveListener(BusinessConsts.MSG_NOTIFY, OnMsgNotify, this);
        }
    }
}
