/*
 * Customer-facing second screen that mirrors the order being rung up at the cashier. On
 * initialization it subscribes to order messages. It then loads advert pictures and caption text
 * from the local cache, reads the screen settings, and starts a timer that steps the advert index.
 * Each order message replaces the shown order, its last item and its discount. Dispose removes the
 * subscription and stops the timer, so neither one calls back into the page after it is gone.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    /// <summary>
    /// 副屏页面
    /// </summary>
    [Route("/secondary-index")]
    public partial class SecondaryIndexPage : BasePage, IDisposable
    {
        #region 相关属性
        /// <summary>
        /// 当前订单
        /// </summary>
        private OrderObject Order { get; set; } = null;
        /// <summary>
        /// 当前订单商品
        /// </summary>
        private OrderItem CurOrderItem { get; set; } = null;
        /// <summary>
        /// 单品是否显示标签
        /// </summary>
        private bool ShowSingleMaling { get; set; } = false;
        /// <summary>
        /// 是否单品
        /// </summary>
        private bool SingleMaling { get; set; } = false;
        /// <summary>
        /// 显示商品图片
        /// </summary>
        private bool ShowProductImage { get; set; } = false;
        /// <summary>
        /// 显示商品标题
        /// </summary>
        private bool ShowCaption { get; set; } = false;
        /// <summary>
        /// 轮播图片间隔
        /// </summary>
        private int LunboInterval { get; set; } = 1000;
        /// <summary>
        /// 优惠金额
        /// </summary>
        private decimal discountAmount { get; set; } = 0;
        /// <summary>
        /// 图片展示字符
        /// </summary>
        private string TollTxt { get; set; } = "";
        /// <summary>
        /// 系统字体
        /// </summary>
        private SystemFont SystemFont { get; set; }
        /// <summary>
        /// 广告图片列表
        /// </summary>
        private List<string> AdImgs { get; set; } = null;
        /// <summary>
        /// 商品图片字典
        /// </summary>
        private Dictionary<string, string> DicProductImg { get; set; } = null;
        #endregion

        #region 加载器
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The subscription comes before the advert loading, so order messages still arrive if
            // that loading throws. The same message type, handler and owner are removed in
            // Dispose.
            EventsManager.MsgEvent.Receive(OrderMsgType, OnOrderChanged, this);
            // Advert and setting failures are only logged. The page still opens, and the timer
            // still starts with the default LunboInterval of 1000 ms.
            try
            {
                // Adverts are kept in ascending OrderNo, and only their URLs are stored.
                AdImgs = (await BusinessDataCache.Cache.Query<AdvertPicture>()).OrderBy(o => o.OrderNo).Select(o => o.Url).ToList();
                // Captions are joined in OrderNo order with a separator into one ticker text; with
                // no captions the result is an empty string.
                TollTxt = string.Join("　", (await BusinessDataCache.Cache.Query<AdvertCaption>()).OrderBy(o => o.OrderNo).Select(o => o.Content));
                // 副屏设置：轮播间隔、是否显示字幕
                var setting = Settings.Peripheral.ViceScreenConfig.LoadSetting();
                LunboInterval = setting.LunboInterval;
                // The caption shows only when the setting asks for it and the joined text is not
                // empty.
                ShowCaption = setting.ShowCaption && !string.IsNullOrEmpty(TollTxt);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "读取副屏广告异常");
            }
            // Timer callbacks run on a thread-pool thread, so the step and the re-render go
            // through InvokeAsync onto the renderer. The due time and the period both equal
            // LunboInterval; for example, 1000 ms steps the advert once a second.
            lunboTimer = new System.Threading.Timer(_ => InvokeAsync(() =>
            {
                // The index only grows here; mapping it onto the AdImgs range is not done in this
                // method.
                adIndex++;
                StateHasChanged();
            }), null, LunboInterval, LunboInterval);
        }
        #endregion

        #region 当前订单
        /// <summary>
        /// 收银界面发出的当前订单消息（消息类型为订单的类名）
        /// </summary>
        public static readonly string OrderMsgType = typeof(OrderObject).FullName;

        /// <summary>
        /// 轮播到第几张广告
        /// </summary>
        private int adIndex;

        /// <summary>
        /// 广告轮播
        /// </summary>
        private System.Threading.Timer lunboTimer;

        /// <summary>
        /// 收银界面的订单变了：显示它的商品与合计，没有商品时显示广告
        /// </summary>
        private Task OnOrderChanged(object sender, EventsManager.MsgEventArgs args)
        {
            // Message handlers can be called off the render thread, so the state change and the
            // re-render are marshalled through InvokeAsync.
            return InvokeAsync(() =>
            {
                // A null payload, or one that is not an OrderObject, sets Order to null, and the
                // two lines below then give a null item and a discount of 0.
                Order = args.Data as OrderObject;
                // The shown item is the last one in the list; for example, items A, B, C give C.
                // It is null when the order has no items.
                CurOrderItem = Order?.Items?.LastOrDefault();
                discountAmount = Order?.DiscountAmount ?? 0;
                StateHasChanged();
            });
        }
        #endregion

        public void Dispose()
        {
            // The arguments must match the Receive call in OnInitializedAsync, or the listener
            // stays registered.
            EventsManager.MsgEvent.RemoveListener(OrderMsgType, OnOrderChanged, this);
            // Null-conditional because Dispose can run before OnInitializedAsync has created the
            // timer.
            lunboTimer?.Dispose();
        }
    }
}
