/*
 * Builds the MAUI app once per process. It registers the Blazor web view, the component library
 * and the app services, then sets process-wide state before Build returns the app: JSON handling
 * for Flurl, code-page encodings, the order file folders and old log cleanup.
 */
using System.Text;
using BootstrapBlazor.Components;
using Flurl.Http;
using Flurl.Http.Newtonsoft;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

namespace DALLALIN.RENRIRA.AndroidClient
{
    public static class MauiProgram
    {
        /// <summary>
        /// 应用进程启动时由MainApplication调用一次：注册服务，设置全局配置
        /// </summary>
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();

            builder.Services.AddMauiBlazorWebView();
            builder.Services.AddBootstrapBlazor();

            //IOC依赖注入器
            IocRegister(builder);

            //设置Flurl全局配置（接口报文用Newtonsoft读写）
            FlurlHttp.Clients.UseNewtonsoft();

            // 处理GBK编码的内容（小票打印）
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            //订单与断电保护订单的文件目录
            BusinessConsts.OrderFileDataPath = Path.Combine(FileSystem.AppDataDirectory, "order");
            // Both folders sit under the app's private data directory and are set here, before the
            // app is built and any page can save or read orders.
            BusinessConsts.PowerOffOrderFileDataPath = Path.Combine(FileSystem.AppDataDirectory, "poweroff");

            //清除15天前的日志文件
            try
            {
                // Cleanup failures are swallowed so a log problem cannot stop the app from
                // starting.
                LogUtil.DeleteFiles(15);
            }
            catch
            {
            }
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
            //应用层数据管理中心
            builder.Services.AddSingleton<BusinessDataService>();
            //弹窗管理（弹窗池里是页面上的弹窗组件，随页面的作用域）
            builder.Services.AddScoped<AlertDialog>();
            //弹窗显示与关闭的通知
            builder.Services.AddScoped<Common.DialogService>();
            //条码扫描器
            builder.Services.AddSingleton<BarcodeReader>();
            //实体键盘与扫码枪按键
            builder.Services.AddSingleton<ScanKeyManager>();
            // Singletons live for the whole process. The scoped dialog services above get one
            // instance per web view scope, which ties them to the page's components.
            builder.Services.AddSingleton<KeyService>();
        }
        #endregion
    }
}
