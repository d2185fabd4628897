using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness.Enums;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Infrastructure;
using DALLALIN.RENRIRA.AndroidClient.Pages.Takeout;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    /// <summary>
    /// 外卖首页
    /// </summary>
    [Route("/takeout-index")]
    public partial class TakeoutIndex : BasePage
    {
        #region 订单tabs
        /// <summary>
        /// 订单tabs
        /// </summary>
        private Tab tab { get; set; } = null!;
		#endregion

        /// <summary>
        /// 是否有权限
        /// </summary>
        private bool hasCheckRole;

        /// <summary>
        /// The role check runs and completes before the base initializer. Until that awaited call
        /// returns, hasCheckRole stays at its default of false.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // 是否有权限
            hasCheckRole = await Check(ModuleKeyCode.Takeout, siteno);
            // The base initializer runs only after hasCheckRole has its result.
            await base.OnInitializedAsync();
        }
    }
}
