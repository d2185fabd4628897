using BootstrapBlazor.Components;
using Microsoft.Extensions.Options;
using DALLALIN.RENRIRA.AndroidBusiness;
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
        /// The page index starts at 1, not 0, while pageCount starts at 0.
        /// </summary>
        private int pageIndex { get; set; } = 1;
        /// <summary>
        /// Each page holds 20 orders.
        /// </summary>
        private int pageSize { get; set; } = 20;
        private bool isLoading { get; set; } = false;
        /// <summary>
        /// Both order lists are null until they are loaded, so code reading them must handle null.
        /// </summary>
        private List<GroupbyOrder> groupbyOrders { get; set; }
        private List<TakeoutOrder> takeoutOrders { get; set; }
        /// <summary>
        /// beginTime and endTime each read DateTime.Now separately, so they can differ by a few
        /// ticks. OnInitializedAsync later aligns beginTime with endTime.
        /// </summary>
        private DateTime beginTime { get; set; } = DateTime.Now;
        private DateTime endTime { get; set; } = DateTime.Now;
        /// <summary>
        /// keyword starts as an empty string, not null.
        /// </summary>
        private string keyword { get; set; } = "";

        /// <summary>
        /// This list stays null until OnInitializedAsync builds it.
        /// </summary>
        private List<SelectedItem> orderStuatusList { get; set; } = null;
        /// <summary>
        /// The default source is 微店, whose value is 0.
        /// </summary>
        private TicketSourceEnum orderSource { get; set; } = TicketSourceEnum.微店;
        /// <summary>
        /// The initial value comes from the enum's member name, so it is the text "None", not a
        /// number.
        /// </summary>
        private string orderStatus { get; set; } = TakeoutTypeEnum.None.ToString();
        private string takeoutOrderPaiAmountText { get; set; }
        


        /// <summary>
        /// 当前选中项目
        /// </summary>
        private BaseEntity currentSelected { get; set; } = null;

        /// <summary>
        /// Builds the status options from every TakeoutTypeEnum member after base initialization
        /// has run.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The list is recreated on each initialization, so entries never pile up across runs.
            orderStuatusList = new List<SelectedItem>();
            // This copies endTime's ticks so both bounds start exactly equal. new DateTime(ticks)
            // has Kind Unspecified, whereas DateTime.Now is Local.
            beginTime = new DateTime(endTime.Ticks);
            // Enum.GetValues sorts by unsigned magnitude, so 已取消 (-1) comes last. The order is
            // None, 待处理, 待发货, 已发货, 已完成, 已退单, 待自提, 退单申请, 已取消.
            foreach (var item in Enum.GetValues<TakeoutTypeEnum>())
            {
                // Text is the member name and Value is its number as a string. For example, 待自提
                // gives "11" and 已取消 gives "-1".
                orderStuatusList.Add(new SelectedItem { Text = item.ToString(), Value = ((int)item).ToString() });
            }
        }

        public void Dispose()
        {
        }
    }
}
