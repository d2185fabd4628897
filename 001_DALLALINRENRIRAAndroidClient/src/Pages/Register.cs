using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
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

        #region 加载器
        /// <summary>
        /// 导航管理器，处理url之间关系
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;
        #endregion
    }
}
