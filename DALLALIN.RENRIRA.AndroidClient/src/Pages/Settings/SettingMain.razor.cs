/*
 * Entry page for the settings screens. Entries lists each screen with its route, ChangePassword
 * opens the password dialog, and CheckUpgrade asks the server for a newer version and opens the
 * upgrade dialog when there is one.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-index")]
    public partial class SettingMain : BasePage
    {
        /// <summary>
        /// The value comes from an ancestor CascadingValue of type bool; without one it stays
        /// false.
        /// </summary>
        [CascadingParameter]
        protected bool IsNewVersion { get; set; }

        /// <summary>
        /// True while the version check runs.
        /// </summary>
        bool isUpgradeChecking = false;

        /// <summary>
        /// Image source text, with its width and height below.
        /// </summary>
        string adImg = "";
        /// <summary>
        /// The image width and height both start at zero.
        /// </summary>
        int adImgWidth = 0;
        int adImgHeight = 0;

        [Inject]
        private NavigationManager navigationManager { get; set; } = default!;

        /// <summary>
        /// 设置的各个页面：名称、地址
        /// </summary>
        static readonly (string Text, string Url)[] Entries =
        {
            ("小票设置", "/setting-ticketforsale"),
            ("标签设置", "/setting-ticketforlabel"),
            ("界面风格", "/setting-uistyle"),
            ("收银参数", "/setting-caishierparameter"),
            ("抹零设置", "/setting-maling"),
            ("快捷键", "/setting-hotkey"),
            ("畅销商品", "/setting-hotsellingproduct"),
            ("菜单设置", "/menusetting"),
            ("门店商品", "/storeProducts"),
            ("备份还原", "/setting-bakandrestore"),
            ("系统日志", "/setting-systemlog"),
            ("打印机", "/printer-manager"),
            ("外设", "/setting-peripheral-index"),
            ("条码秤", "/setting-barcodescale-index"),
        };

        /// <summary>
        /// 修改密码
        /// </summary>
        private Task ChangePassword()
        {
            // Returns when the dialog closes.
            return AlertDialog.ShowDialog<ChangePassword, DialogResult>(new DialogCompOption() { Title = "修改密码" });
        }

        /// <summary>
        /// 检查新版本：有新版本时打开升级
        /// </summary>
        private async Task CheckUpgrade()
        {
            isUpgradeChecking = true;
            // finallyAction clears the flag whether the call succeeds or fails.
            var version = await Invoke(() => new CommonApi().GetVersionObject(), finallyAction: () => { isUpgradeChecking = false; return Task.CompletedTask; });
            // Null means the call failed, and nothing more is shown.
            if (version == null)
            {
                return;
            }
            if (version.hasNew)
            {
                // Passes the whole version object to the dialog.
                await AlertDialog.ShowDialog<Upgrade, DialogResult>(new DialogCompOption()
                {
                    Title = "版本升级",
                    ComponentParamters = new Dictionary<string, object>() { { nameof(Upgrade.Version), version } }
                });
            }
            else
            {
                // Shows the installed version string.
                await AlertDialog.ShowConfirm($"当前已是最新版本 {AppInfo.VersionString}", "版本信息", false);
            }
        }
    }

}
