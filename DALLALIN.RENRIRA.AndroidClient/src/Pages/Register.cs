using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidClient.Components;
using System;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    /// <summary>
    /// 设备绑定
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/register")]
    public partial class Register : BasePage
    {
        #region 模块键盘
        /// <summary>
        /// 租户码
        /// </summary>
        private string tenantCode { get; set; } = "";
        /// <summary>
        /// 门店业务码
        /// </summary>
        private string storeNo { get; set; } = "";
        /// <summary>
        /// 设备码
        /// </summary>
        private string deviceSn { get; set; } = "";
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
#if ANDROID
			deviceSn = DeviceInfo.Current.Model;
#endif
        }

        private async Task Add(string chr)
        {
			
		}
        #endregion

        #region 注册
        /// <summary>
        /// 注册设备：服务端答复的授权信息存入本地（BusinessConsts 由此读出商户、门店、收银机号与密钥），再去登录
        /// </summary>
        private async Task OnRegister()
        {
            if (string.IsNullOrWhiteSpace(tenantCode) || string.IsNullOrWhiteSpace(storeNo))
            {
                await AlertDialog.ShowErrorMessage("请输入商户号和门店编码");
                return;
            }
            var registered = await InvokeInLoading(async () =>
            {
                var authc = await new CommonApi().Register(tenantCode.Trim(), storeNo.Trim(), BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
                await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
                await BusinessDataCache.Cache.UpdateCache<Authc>();
                return true;
            }, "正在注册...");
            if (registered)
            {
                navigationManager.NavigateTo("/login");
            }
        }

        /// <summary>
        /// 扫码注册商户：注册完成后填入商户号与门店编码
        /// </summary>
        private async Task OnRegisterTenant()
        {
            var tenant = await AlertDialog.ShowDialog<RegisterTenantDialog, RegisterTenantVModel>(new DialogCompOption()
            {
                Title = "注册商户"
            });
            if (tenant != null)
            {
                tenantCode = tenant.tenantCode;
                storeNo = tenant.storeNo;
            }
        }
        #endregion

        #region 加载器
        /// <summary>
        /// 导航管理器，处理url之间关系
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;
        #endregion
    }
}
