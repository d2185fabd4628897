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

namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public partial class MainLayout : MyLayoutComponentBase, IDisposable
    { 
        bool IsNewVersion { get; set; } = false;
        private bool showDownloadPop = false;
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
        int selectIndex;
        string expireDate = null;
        StoreConfigResponse config;
        NoticeApi noticeApi;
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
                if (_showNotifyStatus != value)
                {
                    _showNotifyStatus = value;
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
                    if (_showNotifyStatus)
                    {
                        notifyStatusText = _notify ? "在线" : "离线";
                    }
                    StateHasChanged();
                }
                
            }
        }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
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
        }
        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            
            return base.OnAfterRenderAsync(firstRender);
        }


        void HandleLocationChanged(object sender, LocationChangedEventArgs e)
        {
        }

        /// <summary>
        /// 关闭应用
        /// </summary>
        /// <returns></returns>
        private Task Close()
        {
            Application.Current?.Quit();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Must run before the layout is dropped so HandleLocationChanged is no longer called.
        /// </summary>
        public void Dispose()
        {
            navigationManager.LocationChanged -= HandleLocationChanged;
        }
    }
}
