/*
 * Builds the MAUI app. It registers audio, the community toolkit, a font, barcode scanning, the
 * Blazor WebView, a memory cache and MudBlazor snackbar defaults, then every app service as a
 * singleton through IocRegister. Before building, it makes Newtonsoft the JSON serializer for
 * Flurl, raises the thread-pool minimum, switches the current culture to zh-CN and deletes old log
 * and zip files. MainActivity and MainPage later resolve their services from the container built
 * here.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;
using BarcodeScanning;
using CommunityToolkit.Maui;
using Flurl.Http;
using Flurl.Http.Newtonsoft;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Handlers;
using MudBlazor;
using MudBlazor.Services;
using Plugin.Maui.Audio;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .AddAudio()
                .UseMauiCommunityToolkit()
                .ConfigureFonts(fonts =>
                {
                    // Registers the font file under the alias OpenSansRegular, the name by which
                    // it is referred to.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                });

            #region 扫一扫

            builder.UseBarcodeScanning();

            #endregion

            builder.Services.AddMauiBlazorWebView();
            #region MemoryCache
            builder.Services.AddMemoryCache();
            #endregion
            builder.Services.AddMudServices(config =>
            {
                config.SnackbarConfiguration.PositionClass = Defaults.Classes.Position.TopCenter;//顶部中间展示
                // With false, identical messages each get their own snackbar; ShowCloseIcon false
                // below hides the close button.
                config.SnackbarConfiguration.PreventDuplicates = false; //防止重复
                config.SnackbarConfiguration.NewestOnTop = true;//最新的在最上面
                config.SnackbarConfiguration.ShowCloseIcon = false;//显示关闭按钮
                // Durations are in milliseconds: a snackbar fades in over 300, stays 1500 and
                // fades out over 300, about 2.1 seconds in all.
                config.SnackbarConfiguration.VisibleStateDuration = 1500;//展示持续时间
                config.SnackbarConfiguration.HideTransitionDuration = 300;//隐藏时为
                config.SnackbarConfiguration.ShowTransitionDuration = 300;//显示时间
                config.SnackbarConfiguration.SnackbarVariant = MudBlazor.Variant.Filled; //样式
                config.SnackbarConfiguration.IconSize = MudBlazor.Size.Small;//消息前的图标大小
                // Assigned after TopCenter, so this custom container class is the position class
                // that takes effect.
                config.SnackbarConfiguration.PositionClass = "m-mud-snackbar-container";
                config.SnackbarConfiguration.SuccessIcon = "iconfont icon-success-circle";
                config.SnackbarConfiguration.ErrorIcon = "iconfont icon-error-circle";
                config.SnackbarConfiguration.WarningIcon = "iconfont icon-warning-circle";
                config.SnackbarConfiguration.InfoIcon = "iconfont icon-info-circle";
            });

            //IOC依赖注入器
            IocRegister(builder);

            //设置Flurl全局配置
            FlurlHttp.Clients.UseNewtonsoft();

            //设置线程数量
            var minThreads = 20;
            // If SetMinThreads rejects the values it returns false and nothing more runs here; on
            // success, Parallel.For returns only after all 20 one-second sleeps finish, so startup
            // waits here at least a second.
            if (ThreadPool.SetMinThreads(minThreads, minThreads))
            {
                Parallel.For(0, minThreads, a =>
                {
                    Thread.Sleep(1000);
                });
            }

            //设置当前环境为zh-CN(数字的千分位、小数点符号与时间格式等)
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
            // Setting these properties changes the culture of the thread running this method, so
            // numbers and dates there format as zh-CN.
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
            //清除15天前的日志文件
            try
            {
                // Both calls pass 15 as the age limit; any exception is swallowed so startup still
                // reaches Build, though a failure in the first call skips the second.
                LogUtil.DeleteFiles(15);
                ZipUtil.DeleteFiles(15);
            }
            catch
            {
            }
            // Build turns the registrations into the service provider; registrations must be
            // complete before this point.
            return builder.Build();
        }
        #region 依赖注入
        /// <summary>
        /// 依赖注入
        /// </summary>
        private static void IocRegister(MauiAppBuilder builder)
        {
            //开启全局错误日志
            builder.Services.AddSingleton<Microsoft.AspNetCore.Components.Web.IErrorBoundaryLogger, ErrorBoundaryLogger>();
            //条码扫描器声明周期(单例)
            builder.Services.AddSingleton<BarcodeReader>();
            //播放音箱(单例)
            builder.Services.AddSingleton<SoundPlayer>();
            //遮罩层服务类
            builder.Services.AddSingleton<OverlayCompService>();
            //页面跳转路由
            builder.Services.AddSingleton<NavBackManager>();
            //PDA键盘键位管理:目前项目就扫描枪按了扫描枪键，Chrome浏览器会失效，强制将KeyDown事件拦截
            builder.Services.AddSingleton<ScanKeyManager>();
            builder.Services.AddSingleton<KeyService>();
            //文件处理（拍照、选择照片、压缩照片等）
            builder.Services.AddSingleton<FileService>();

            //公共模块
            builder.Services.AddSingleton<Business.Services.DataCache>();
            // Every registration in this method is a singleton, so each service and API has one
            // instance for the app's lifetime and any state it keeps is shared by all pages that
            // inject it.
            builder.Services.AddSingleton<Business.Services.CommonService>();
            builder.Services.AddSingleton<Business.APIs.CommonApi>();

            //基础资料
            builder.Services.AddSingleton<Business.Services.BaseDataService>();
            builder.Services.AddSingleton<Business.APIs.BaseDataApi>();

            //商品
            builder.Services.AddSingleton<Business.Services.Product.ProductService>();
            // Each business area adds a service and its matching API class as a pair; registration
            // order does not matter, because instances are created when first resolved.
            builder.Services.AddSingleton<Business.APIs.Product.ProductApi>();

            //库存管理
            builder.Services.AddSingleton<Business.Services.Inventory.InventoryApplyService>();
            builder.Services.AddSingleton<Business.APIs.Inventory.InventoryApplyApi>();
            builder.Services.AddSingleton<Business.Services.Inventory.InventoryCheckService>();
            builder.Services.AddSingleton<Business.APIs.Inventory.InventoryCheckApi>();
            builder.Services.AddSingleton<Business.Services.Inventory.InventoryVarianceService>();
            builder.Services.AddSingleton<Business.APIs.Inventory.InventoryVarianceApi>();
            builder.Services.AddSingleton<Business.Services.Inventory.QuickInventoryService>();
            builder.Services.AddSingleton<Business.APIs.Inventory.QuickInventoryApi>();

            //采购管理
            builder.Services.AddSingleton<Business.Services.Purchase.SupplierService>();
            builder.Services.AddSingleton<Business.APIs.Purchase.SupplierApi>();
            builder.Services.AddSingleton<Business.Services.Purchase.PurchaseOrderService>();
            builder.Services.AddSingleton<Business.APIs.Purchase.PurchaseOrderApi>();
            builder.Services.AddSingleton<Business.Services.Purchase.PurchaseReceiptService>();
            builder.Services.AddSingleton<Business.APIs.Purchase.PurchaseReceiptApi>();
            builder.Services.AddSingleton<Business.Services.Purchase.PurchaseReturnService>();
            builder.Services.AddSingleton<Business.APIs.Purchase.PurchaseReturnApi>();

            //批发管理
            builder.Services.AddSingleton<Business.Services.Wholesale.CustomerService>();
            builder.Services.AddSingleton<Business.APIs.Wholesale.CustomerApi>();
            builder.Services.AddSingleton<Business.Services.Wholesale.WholesaleOrderService>();
            builder.Services.AddSingleton<Business.APIs.Wholesale.WholesaleOrderApi>();
            builder.Services.AddSingleton<Business.Services.Wholesale.WholesaleSellService>();
            builder.Services.AddSingleton<Business.APIs.Wholesale.WholesaleSellApi>();
            builder.Services.AddSingleton<Business.Services.Wholesale.WholesaleReturnService>();
            builder.Services.AddSingleton<Business.APIs.Wholesale.WholesaleReturnApi>();

            //会员管理
            builder.Services.AddSingleton<Business.Services.Member.MemberService>();
            builder.Services.AddSingleton<Business.APIs.Member.MemberApi>();

            //第三方支付
            builder.Services.AddSingleton<Business.Services.OnlinePayService>();
            // Online payment follows the same service-and-API pairing as the areas above.
            builder.Services.AddSingleton<Business.APIs.OnlinePayApi>();
        }
        #endregion
    }
}
