/*
 * Unlocks the locked cashier screen by checking the typed password through the server login call
 * for the cashier already signed in. Only a success result leads back to the cashier page, and the
 * password field is cleared after every attempt, whatever the outcome.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Business;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Data.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages
{
    /// <summary>
    /// 锁屏界面
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/lock")]
    public partial class LockerPage : BasePage
    {
        /// <summary>
        /// 用户密码
        /// </summary>
        private string userPassword { get; set; } = "";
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
        /// BasePage does all of the initialization. userPassword starts as an empty string, not
        /// null.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // This page adds no startup steps of its own beyond the base call.
            await base.OnInitializedAsync();
        }
        #endregion

        #region 解锁
        /// <summary>
        /// 解锁：当前收银员的密码经服务端验证通过后回到收银界面
        /// </summary>
        private async Task OnUnlock()
        {
            // Whitespace-only input counts as empty and never reaches the server.
            if (string.IsNullOrWhiteSpace(userPassword))
            {
                await AlertDialog.ShowErrorMessage("请输入密码");
                return;
            }
            // The worker number comes from BusinessConsts.Worker, not from the screen, so only the
            // cashier currently signed in can unlock; the password is sent untrimmed.
            var result = await InvokeInLoading(() => new CommonApi().Login(new { WorkerNo = BusinessConsts.Worker.No, Password = userPassword }), "正在解锁...");
            // Cleared before the result is checked, so a failed attempt also leaves the field
            // blank.
            userPassword = "";
            // A null result ends here without a message from this page.
            if (result == null)
            {
                return;
            }
            // Any non-zero code is a refusal, and Item2 carries the server's text.
            if (result.Item1 != 0)
            {
                await AlertDialog.ShowErrorMessage(result.Item2);
                return;
            }
            navigationManager.NavigateTo("/index");
        }
        #endregion
    }
}
