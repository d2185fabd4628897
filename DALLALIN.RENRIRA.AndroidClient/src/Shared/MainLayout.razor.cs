/*
 * Hosts the main menu, the online or offline status, the unread notice count and the new-version
 * prompt, and handles menu selection, the More dialog, shift over and logout. OnInitializedAsync
 * subscribes to navigation changes and "store:notify" messages and starts a one-second timer that
 * copies BusinessConsts.Online into NotifyStatus. It then loads the switches and store config,
 * whose flags decide which optional menus Menus yields, and refreshes notices and the version.
 * Each navigation runs SelectIndexFromUri, which picks the highlighted menu and rebuilds every
 * image path. Dispose undoes the subscriptions and stops the timer.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidCommon;
using Android.Views;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Newtonsoft.Json.Linq;
using BootstrapBlazor.Components;
using Android.OS;
using Android.Content;
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages;
using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;
using DALLALIN.RENRIRA.AndroidClient.Pages.Deposit;
using DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs;

namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public partial class MainLayout : MyLayoutComponentBase, IDisposable
    { 
        /// <summary>
        /// Only CheckVersion assigns this, and only to true, so once set it stays true for this
        /// layout instance.
        /// </summary>
        bool IsNewVersion { get; set; } = false;
        /// <summary>
        /// True only when a new version is found for the first time in this process; ShowUpgrade
        /// clears it.
        /// </summary>
        private bool showDownloadPop = false;
        /// <summary>
        /// These paths stay empty until RefreshMenuImages first runs from SelectIndexFromUri.
        /// </summary>
        string image_menu_1 = "";
        string image_menu_2 = "";
        string image_menu_3 = "";
        string image_menu_4 = "";
        string image_menu_5 = "";
        string image_menu_6 = "";
        string image_menu_7 = "";
        string image_menu_8 = "";
        string image_menu_9 = "";
        string tanentName = "";
        /// <summary>
        /// 0 means no menu is highlighted; otherwise it holds a Menus index, with 6 also chosen for
        /// any report page.
        /// </summary>
        int selectIndex;
        string expireDate = null;
        /// <summary>
        /// Stays null when GetStoreConfig returns null; the flags below then stay false, and Menus
        /// yields only items 1, 5, 8 and 9.
        /// </summary>
        StoreConfigResponse config;
        NoticeApi noticeApi;
        /// <summary>
        /// Filled by LoadSwitches and passed into MoreForm as its starting values.
        /// </summary>
        bool enableTicketPrint, enablePackageLabelPrint, enableWeightContinue;
        bool takeawayFlag;
        bool memberFlag;
        bool stockFlag, saleFlag;

        /// <summary>
        /// 监听键盘输入的回调
        /// </summary>
        public Func<KeyboardEventArgs, Task> OnKeyUpCallback { get; set; }
        /// <summary>
        /// 监听键盘输入的回调列表
        /// </summary>
        List<Func<KeyboardEventArgs, Task>> OnKeyUpCallbacks { get; set; } = new List<Func<KeyboardEventArgs, Task>>();
        /// <summary>
        /// Set by Blazor injection, so these are null if the class is constructed directly.
        /// </summary>
        [Inject]
        private BusinessDataService businessDataService { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
        //是否打开预定
        bool isReserveOpned;
        object _lock = new object();
        bool changeStatusParam = false;

        /// <summary>
        /// Rebuilt only while the status is shown, so it can hold an old label while hidden.
        /// </summary>
        string notifyStatusText;
        bool _showNotifyStatus;

        /// <summary>
        /// Setting true rebuilds the text from NotifyStatus; an unchanged value causes no
        /// re-render.
        /// </summary>
        public bool ShowNofityStatus
        {
            get
            {
                return _showNotifyStatus;
            }
            set
            {
                // The equality check lets the one-second timer write the same value every tick
                // without re-rendering each time.
                if (_showNotifyStatus != value)
                {
                    _showNotifyStatus = value;
                    // Turning the status off leaves the old text in place.
                    if (_showNotifyStatus)
                    {
                        // Labels read online or offline.
                        notifyStatusText = NotifyStatus ? "在线" : "离线";
                    }
                    StateHasChanged();
                }
            }
        }

        bool _notify = false;
        /// <summary>
        /// The text is refreshed only while the status is shown; an unchanged value causes no
        /// re-render.
        /// </summary>
        public bool NotifyStatus
        {
            get
            {
                return _notify;
            }
            set
            {
                if (_notify != value)
                {
                    _notify = value;
                    // For example, NotifyStatus going from false to true while shown sets the text
                    // to 在线 and re-renders once.
                    if (_showNotifyStatus)
                    {
                        notifyStatusText = _notify ? "在线" : "离线";
                    }
                    StateHasChanged();
                }
                
            }
        }


        /// <summary>
        /// 未读消息数
        /// </summary>
        int unreadNotices;
        /// <summary>
        /// 服务端的新版本
        /// </summary>
        VersionObject newVersion;
        /// <summary>
        /// 本次启动是否已提示过新版本
        /// </summary>
        static bool versionPrompted;
        /// <summary>
        /// 按网络任务的检测结果刷新在线状态
        /// </summary>
        System.Threading.Timer statusTimer;

        /// <summary>
        /// 主菜单：序号、名称、地址、图片；各项按门店开通的功能显示
        /// </summary>
        IEnumerable<(int Index, string Text, string Url, string Image)> Menus
        {
            get
            {
                // Items 4, 6 and 9 have a null Url, so selecting them never navigates;
                // SelectIndexFromUri skips them when matching paths.
                yield return (1, "收银", "/index", image_menu_1);
                if (memberFlag) yield return (2, "会员", "/member-index", image_menu_2);
                if (takeawayFlag) yield return (3, "外卖", "/takeout-index", image_menu_3);
                if (isReserveOpned) yield return (4, "寄存", null, image_menu_4);
                yield return (5, "价签", "/priceticket-index", image_menu_5);
                if (saleFlag) yield return (6, "报表", null, image_menu_6);
                if (stockFlag) yield return (7, "库存", "/report-stocksummary", image_menu_7);
                yield return (8, "设置", "/setting-index", image_menu_8);
                yield return (9, "更多", null, image_menu_9);
            }
        }

        /// <summary>
        /// 寄存菜单下的功能：存件、取件与寄存报表
        /// </summary>
        (string Text, Func<Task> Action)[] Reserves =>
        [
            ("存件", () => AddDeposit.Show(AlertDialog)),
            ("取件", () => TakeDeposit.Show(AlertDialog)),
            ("寄存报表", () => { navigationManager.NavigateTo("/report-deposit-index"); return Task.CompletedTask; }),
        ];

        /// <summary>
        /// 报表菜单下的报表
        /// </summary>
        static readonly (string Text, string Url)[] Reports =
        {
            ("营业日报", "/report-businessday"),
            ("商品销售", "/report-productsale"),
            ("销售流水", "/report-salelist"),
            ("销售汇总", "/report-salesum-index"),
            ("支付流水", "/report-payflow-index"),
            ("交班记录", "/report-shiftrecord"),
            ("异常支付", "/report-errorpay"),
            ("礼品卡销售", "/report-giftcardsaleflow"),
            ("操作日志", "/report-log-index"),
        };

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Any exception from subscribing shows the status and quits the app, because e is
            // never null inside the catch; execution then continues past the catch.
            try
            {
                // Removed again in Dispose; while subscribed, NavigationManager holds a reference
                // to this layout.
                navigationManager.LocationChanged += HandleLocationChanged;
            }
            catch (Exception e)
            {
                ShowNofityStatus = true;
                if (e != null)
                {
                    await Close();
                }
            }
            // Registered with this layout as the owner, which Dispose passes again to remove it.
            EventsManager.MsgEvent.Receive("store:notify", OnStoreNotify, this);
            // This first match runs before the config is loaded, so the optional menus are still
            // missing; a URL such as /member-index is only matched by the second call below.
            SelectIndexFromUri(navigationManager.Uri);
            ShowNofityStatus = true;
            NotifyStatus = BusinessConsts.Online;
            // The first tick is after 1000 ms and then every 1000 ms on a thread-pool thread, so
            // InvokeAsync moves the write onto the renderer; the setter re-renders only on a
            // change.
            statusTimer = new System.Threading.Timer(_ => InvokeAsync(() => NotifyStatus = BusinessConsts.Online), null, 1000, 1000);
            noticeApi = new NoticeApi();
            try
            {
                // Any failure from here on, including a null noticeApi result path throwing, is
                // logged and leaves the menu flags as they were.
                LoadSwitches();
                config = await StoreBusiness.GetStoreConfig();
                if (config != null)
                {
                    tanentName = config.TenantName;
                    expireDate = config.ExpireDate;
                    // Only the exact string "1" enables a flag; any other value or null disables
                    // it.
                    takeawayFlag = config.TakeawayFlag == "1";
                    memberFlag = config.MemberFlag == "1";
                    stockFlag = config.StockFlag == "1";
                    saleFlag = config.SaleFlag == "1";
                    isReserveOpned = config.ReserveFlag == "1";
                }
                // Runs again now that the flags decide which menus exist.
                SelectIndexFromUri(navigationManager.Uri);
                await RefreshNotices();
                await CheckVersion();
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "主界面初始化异常");
            }
        }

        /// <summary>
        /// 打印、标签、连续称重开关的当前值
        /// </summary>
        void LoadSwitches()
        {
            // The first two switches fall back to true when the config has no value.
            enableTicketPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("ticketPrintEnable", true);
            enablePackageLabelPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("packageLabelPrintEnable", true);
            enableWeightContinue = BusinessDataCache.Cache.GlobalConfigBoolValue("enableWeightContinue");
        }

        /// <summary>
        /// 门店消息通知（MQTT）：刷新未读消息数
        /// </summary>
        Task OnStoreNotify(object sender, EventsManager.MsgEventArgs args)
        {
            // The refresh and the re-render both run through the renderer dispatcher.
            return InvokeAsync(async () =>
            {
                await RefreshNotices();
                StateHasChanged();
            });
        }

        /// <summary>
        /// 未读消息数
        /// </summary>
        async Task RefreshNotices()
        {
            var unread = await noticeApi.StoreNoticeList(0);
            // A null response or a null ListData both give a count of 0.
            unreadNotices = unread?.ListData?.Count ?? 0;
        }

        /// <summary>
        /// 检查新版本：有新版本时显示新版本标记并提示下载
        /// </summary>
        async Task CheckVersion()
        {
            try
            {
                var version = await new CommonApi().GetVersionObject();
                // A null result or hasNew false leaves IsNewVersion and the popup untouched.
                if (version != null && version.hasNew)
                {
                    newVersion = version;
                    IsNewVersion = true;
                    // 每次启动只提示一次（锁屏、交班后回来不再提示）
                    showDownloadPop = !versionPrompted;
                    versionPrompted = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "检查新版本异常");
            }
        }

        /// <summary>
        /// 消息列表
        /// </summary>
        async Task ShowNotices()
        {
            // The dialog's accept callback refreshes the count while it is open, and the line
            // after it refreshes again once it closes.
            await AlertDialog.ShowDialog<NoticeDetailListForm, DialogResult>(new DialogCompOption()
            {
                Title = "门店消息",
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(NoticeDetailListForm.OnAcceptClick), EventCallback.Factory.Create<TransparentEventArgs>(this, _ => RefreshNotices()) }
                }
            });
            await RefreshNotices();
        }

        /// <summary>
        /// 下载新版本
        /// </summary>
        async Task ShowUpgrade()
        {
            // The popup is hidden before the dialog opens, so it does not reappear when the dialog
            // closes.
            showDownloadPop = false;
            await AlertDialog.ShowDialog<Upgrade, DialogResult>(new DialogCompOption()
            {
                Title = "版本升级",
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(Upgrade.Version), newVersion }
                }
            });
        }

        /// <summary>
        /// 选择主菜单：报表展开它的报表，更多打开更多功能，其他进入页面
        /// </summary>
        async Task SelectMenu(int index, string url)
        {
            // Opening More does not change the highlighted menu.
            if (index == 9)
            {
                await ShowMore();
                return;
            }
            selectIndex = index;
            // The images change at once; HandleLocationChanged recomputes the selection from the
            // new URL afterwards.
            RefreshMenuImages();
            if (url != null)
            {
                navigationManager.NavigateTo(url);
            }
        }

        /// <summary>
        /// 更多功能：打印、标签、连续称重开关与更多的功能
        /// </summary>
        async Task ShowMore()
        {
            await AlertDialog.ShowDialog<MoreForm, DialogResult>(new DialogCompOption()
            {
                Title = "更多",
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(MoreForm.enableTicketPrint), enableTicketPrint },
                    { nameof(MoreForm.enablePackageLabelPrint), enablePackageLabelPrint },
                    { nameof(MoreForm.enableWeightContinue), enableWeightContinue },
                    { nameof(MoreForm.OnAcceptClick), EventCallback.Factory.Create<ModuleKeyCode>(this, OnMoreAccept) }
                }
            });
            // The switches are re-read from the cache after the dialog closes, so the next
            // MoreForm starts from the stored values.
            LoadSwitches();
        }

        /// <summary>
        /// 更多功能里选中的功能
        /// </summary>
        async Task OnMoreAccept(ModuleKeyCode code)
        {
            // Any other code is ignored.
            switch (code)
            {
                case ModuleKeyCode.NOTIFICATION_MANAGE:
                    await ShowNotices();
                    break;
                case ModuleKeyCode.VERSION_INFO_RPT:
                    // CheckVersion may set IsNewVersion here, and a true value from an earlier
                    // check also leads to ShowUpgrade.
                    await CheckVersion();
                    if (IsNewVersion)
                    {
                        await ShowUpgrade();
                    }
                    else
                    {
                        await AlertDialog.ShowConfirm($"当前已是最新版本 {AppInfo.VersionString}", "版本信息", false);
                    }
                    break;
                case ModuleKeyCode.OpenCashDrawer:
                    await PrintHelper.OpenCashBox();
                    break;
            }
        }

        /// <summary>
        /// 交班：交班完成后退出登录
        /// </summary>
        async Task ShiftOver()
        {
            var result = await AlertDialog.ShowDialog<ShiftOverDialog, DialogResult>(new DialogCompOption()
            {
                Title = "交班"
            });
            // Only DialogResult.Yes signs out; cancelling keeps the session.
            if (result == DialogResult.Yes)
            {
                await SignOut();
            }
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        async Task Logout()
        {
            if (await AlertDialog.ShowConfirm("确定退出登录吗？") == DialogResult.Yes)
            {
                await SignOut();
            }
        }

        /// <summary>
        /// 通知服务端收银员退出，回到登录界面
        /// </summary>
        async Task SignOut()
        {
            // The server call is awaited first; if it throws, the navigation to /login does not
            // happen.
            await new CommonApi().ServerLogout();
            navigationManager.NavigateTo("/login");
        }

        /// <summary>
        /// 菜单图片：选中的菜单用选中的图片
        /// </summary>
        void RefreshMenuImages()
        {
            // With selectIndex 3, Image(3) gives images/menu/menu_3_on.png and Image(1) gives
            // images/menu/menu_1.png.
            string Image(int index) => $"images/menu/menu_{index}{(selectIndex == index ? "_on" : "")}.png";
            image_menu_1 = Image(1);
            image_menu_2 = Image(2);
            image_menu_3 = Image(3);
            image_menu_4 = Image(4);
            image_menu_5 = Image(5);
            image_menu_6 = Image(6);
            image_menu_7 = Image(7);
            image_menu_8 = Image(8);
            image_menu_9 = Image(9);
        }

        /// <summary>
        /// 按地址选中菜单
        /// </summary>
        void SelectIndexFromUri(string uri)
        {
            // ToBaseRelativePath gives the path without a leading slash, so one is added to match
            // the Url values; for example, member-index/edit becomes /member-index/edit and
            // matches menu 2.
            var path = "/" + navigationManager.ToBaseRelativePath(uri);
            // The first prefix match in Menus order wins; with no match, FirstOrDefault returns
            // the default tuple, whose Index is 0.
            var menu = Menus.FirstOrDefault(o => o.Url != null && path.StartsWith(o.Url));
            if (menu.Index > 0)
            {
                selectIndex = menu.Index;
            }
            else if (Reports.Any(o => path.StartsWith(o.Url)))
            {
                selectIndex = 6;
            }
            // When nothing matches, selectIndex keeps its previous value, but the images are still
            // rebuilt from it.
            RefreshMenuImages();
        }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            
            return base.OnAfterRenderAsync(firstRender);
        }


        void HandleLocationChanged(object sender, LocationChangedEventArgs e)
        {
            // The re-render goes through InvokeAsync, so it runs on the renderer dispatcher.
            SelectIndexFromUri(e.Location);
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// 关闭应用
        /// </summary>
        /// <returns></returns>
        private Task Close()
        {
            // Does nothing when there is no current Application.
            Application.Current?.Quit();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Must run before the layout is dropped so HandleLocationChanged is no longer called.
        /// </summary>
        public void Dispose()
        {
            // Each step undoes one subscription or timer created in OnInitializedAsync.
            navigationManager.LocationChanged -= HandleLocationChanged;
            EventsManager.MsgEvent.RemoveListener("store:notify", OnStoreNotify, this);
            statusTimer?.Dispose();
        }
    }
}
