/*
 * Start-up page at the root route. It creates the local tables and loads the stored authorization
 * into the shared cache. It then sends the device to /register when no authorization is stored, or
 * to /login otherwise.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    /// <summary>
    /// 默认主页
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/")]
    public partial class DefaultPage : BasePage
    {
        #region 加载器
        /// <summary>
        /// 业务数据服务类
        /// </summary>
        [Inject]
        private BusinessDataService businessDataService { get; set; } = null!;
        /// <summary>
        /// 导航管理器，处理url之间关系
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;
        /// <summary>
        /// Cascaded in from a parent component; this class only declares it and does not read it.
        /// </summary>
        [CascadingParameter]
        protected bool IsSecondary { get; set; } = false;
        /// <summary>
        /// 启动：创建数据表，读出本机的授权信息；没有注册的设备去注册，否则去登录
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Navigation happens only when Invoke hands back true, so the device stays on this
            // page if the setup does not finish that way.
            var started = await Invoke(async () =>
            {
                await new InitBusiness().CreateTables();
                // The tables are created first so that the authorization cache has its table to
                // read from; the check below reads BusinessDataCache.Cache.Authc.
                await BusinessDataCache.Cache.UpdateCache<Authc>();
                return true;
            });
            if (started)
            {
                // A null Authc means no authorization is stored yet, as on a first run, and leads
                // to /register. Any stored record leads to /login.
                navigationManager.NavigateTo(BusinessDataCache.Cache.Authc == null ? "/register" : "/login");
            }
        }
        #endregion
    }
}
