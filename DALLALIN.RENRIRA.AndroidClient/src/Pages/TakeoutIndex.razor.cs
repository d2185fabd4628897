/*
 * Takeout landing page that holds the order tabs. On initialization it works out whether the
 * signed-in cashier may use the takeout module, and stores the answer in hasCheckRole.
 */
using BootstrapBlazor.Components;
using Tab = BootstrapBlazor.Components.Tab;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidClient.Data;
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
        /// 当前门店编号
        /// </summary>
        private string siteno => BusinessConsts.StoreNo;

        /// <summary>
        /// 当前收银员在门店 siteno 是否有模块的权限（收银员的权限随登录门店下发）；没有权限编码的模块不受权限控制
        /// </summary>
        private Task<bool> Check(ModuleKeyCode code, string siteno)
        {
            var permission = PermissionUtils.GetModulePermission(code);
            // The check fails when no worker is signed in. A module with no permission code passes
            // for any signed-in worker; otherwise the worker's permissions decide.
            return Task.FromResult(BusinessConsts.Worker != null && (string.IsNullOrEmpty(permission) || BusinessConsts.HasPermission(permission)));
        }

        protected override async Task OnInitializedAsync()
        {
            // 是否有权限
            hasCheckRole = await Check(ModuleKeyCode.Takeout, siteno);
            // The permission check runs before the base initialization, so hasCheckRole is already
            // set when the base setup runs.
            await base.OnInitializedAsync();
        }
    }
}
