/*
 * Handles the actions of the "my" menu page: logging out, opening the system-log overlay, checking
 * for and installing a newer APK, and opening the help page in the browser. The version check,
 * download dialog and browser launch run inside the base page's Invoke helper. Upgrade then acts
 * on values that its callbacks left in local variables.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.My;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages
{
    public partial class MyPage : BasePage
    {
        [Inject]
        public FileService FileService { get; set; }

        [Inject]
        public CommonService CommonService { get; set; }

        protected override async Task SetCurMenu()
        {
            await NavigationManager.SetCurMenu("my");
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        private async Task LoginOut()
        {
            // Cleared before navigating so the session no longer holds a user when the login page
            // loads.
            BusinessConsts.LoginUser = null;
            await NavigateTo("login");
        }

        /// <summary>
        /// 上传日志
        /// </summary>
        private async Task UploadLog()
        {
            await OverlayCompService.ShowPageAsync<SystemLogOverlayPage, bool>(new Dictionary<string, object>());
        }

        private async Task Upgrade()
        {
            // Stays null unless the call inside Invoke assigns it, and then Upgrade shows nothing
            // at all.
            NewVersionVModel version = null;
            await Invoke(async () =>
            {
                version = await CommonService.GetNewVersion();
            });
            if (version != null)
            {
                // hasNew is 0 when a new version exists (NewVersionVModel); any other value means
                // none. A null version shows nothing.
                if (version.hasNew != 0)
                {
                    await ShowInfo("当前已是最新版本");
                }
                else
                {
                    // Empty until the dialog's DownloadFinished callback stores the downloaded
                    // file's full path, so a download that never finishes leaves it empty and
                    // skips the install below.
                    string apkFullName = string.Empty;
                    await Invoke(async () =>
                    {
                        // The file name is the app's package id with ".apk" appended, so a package
                        // "a.b" downloads as "a.b.apk".
                        await OverlayCompService.ShowDialogAsync<DownloadDialog>(new Dictionary<string, object>
                        {
                            ["Url"] = version.downloadUrl,
                            ["FileName"] = $"{AppInfo.PackageName}.apk",
                            ["DownloadFinished"] = EventCallback.Factory.Create<string>(this, (fileFullName) => { apkFullName = fileFullName; return Task.CompletedTask; })
                        });
                    }, confirmMsg: $"新版本：{version.newVersionNum}，是否升级？");
                    if (!apkFullName.IsNullOrEmpty())
                    {
                        // Runs only after Invoke returns, using whatever path the callback stored.
                        FileService.InstallNewVersion(apkFullName);
                    }
                }
            }
        }

        private async Task Help()
        {
            await Invoke(async () =>
            {
                Uri uri = new Uri("https://help.example");
                await Browser.OpenAsync(uri);
            });
        }
    }
}
