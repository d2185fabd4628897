/*
 * Route page for the deposit reports. It holds the tab control and a ReportType parameter, and its
 * initialization only runs the base page setup.
 */
using BootstrapBlazor.Components;
using Tab = BootstrapBlazor.Components.Tab;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    /// <summary>
    /// 寄存报表首页
    /// </summary>
    [Route("/report-deposit-index")]
    public partial class ReportDepositIndex : BasePage
    {
        /// <summary>
        /// 报表tabs
        /// </summary>
        private Tab tab { get; set; } = null;

        #region 加载器
        /// <summary>
        /// 参数类型
        /// </summary>
        [Parameter]
        public string ReportType { get; set; }
        /// <summary>
        /// No per-report loading happens here; the setup is left entirely to BasePage.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        #endregion
    }
}
