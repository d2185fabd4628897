/*
 * Hosts the MAUI app as the single launcher activity and adds Android behaviour around it.
 * OnCreate requests missing storage, camera and phone-state permissions, draws content under a
 * transparent status bar, resolves the shared ScanKeyManager and initialises Platform. The
 * status-bar setup is applied again whenever system UI visibility changes. Every key event
 * dispatched to the activity goes to ScanKeyManager first. OnPause starts a background count of
 * seconds away, and OnResume reads it, sends RefreshPage when the count is 180 or more, then stops
 * the counter.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using DALLALIN.RENRIRA.SELVITIA.Common;
using static Android.Views.View;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    /// <summary>
    /// These configuration changes are declared as handled, so rotation, keyboard, density or size
    /// changes do not recreate the activity and fields such as the pause counter survive them;
    /// Nosensor keeps orientation from following the device sensor.
    /// </summary>
    [Activity(Theme = "@style/MyAppTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.UiMode | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.ScreenSize | ConfigChanges.Navigation | ConfigChanges.Keyboard | ConfigChanges.Touchscreen, ScreenOrientation = ScreenOrientation.Nosensor)]
    public class MainActivity : MauiAppCompatActivity
    {
        /// <summary>
        /// Created in OnPause and cancelled and cleared in OnResume; its token ends the
        /// TimeForPause loop.
        /// </summary>
        private CancellationTokenSource _tokenSource;//用于取消Pause
        private int _curPauseTime;//当前Pause时间
        private ScanKeyManager _scanKeyManager;//按键管理器

        protected override void OnCreate(Bundle savedInstanceState)
        {
            LogUtil.ConsoleLog("OnCreate");

            base.OnCreate(savedInstanceState);

            #region 侦听窗口可视化区域变化
            // Each system UI visibility change triggers SetTranslucentStatus again, so the
            // status-bar flags are set anew after every such change.
            Window.DecorView.SystemUiVisibilityChange += DecorView_SystemUiVisibilityChange;
            #endregion

            #region 请求权限(这里写上权限申请是为了部分类额度兼容处理)
            if ((int)Build.VERSION.SdkInt >= 23)//判断当前系统的SDK版本是否大于23 6.0)
            {
                int REQUEST_CODE_CONTACT = 101;
                string[] permissions = new string[]{
                    "android.permission.READ_EXTERNAL_STORAGE",
                    "android.permission.WRITE_EXTERNAL_STORAGE" ,
                    "android.permission.CAMERA",
                    "android.permission.MODIFY_PHONE_STATE"
                };
                //创建一个集合保存用户没有授权的权限
                List<string> applyList = new List<string>();
                // Only permissions not yet granted are collected, so the dialog lists just those;
                // if all four are granted no request is made.
                foreach (var item in permissions)
                {
                    if (ContextCompat.CheckSelfPermission(this.ApplicationContext, item) != Android.Content.PM.Permission.Granted
                        && ContextCompat.CheckSelfPermission(this.ApplicationContext, item) != Android.Content.PM.Permission.Granted)
                    {
                        applyList.Add(item);
                    }
                }

                if (applyList.Count > 0)
                {
                    //Activity-申请权限
                    ActivityCompat.RequestPermissions(this, applyList.ToArray(), REQUEST_CODE_CONTACT);
                }
            }
            #endregion

            #region 14.0强制权限处理(调用相机时如果未赋予拍摄权限,则需要提示)
            // Camera is checked again outside the SDK test with its own request code 105, so this
            // check runs on every SDK level.
            if (ContextCompat.CheckSelfPermission(this.ApplicationContext, "android.permission.CAMERA") != Android.Content.PM.Permission.Granted &&
                ContextCompat.CheckSelfPermission(this.ApplicationContext, "android.permission.CAMERA") != Android.Content.PM.Permission.Granted)
            {
                int REQUEST_CODE_AUTH = 105;
                ActivityCompat.RequestPermissions(this, new string[] { "android.permission.CAMERA" }, REQUEST_CODE_AUTH);
            }
            #endregion

            #region 设置状态栏显示和隐藏
            SetTranslucentStatus(Window);
            #endregion

            #region 依赖注入
            // Resolved from the MAUI service container built by MauiProgram; DispatchKeyEvent
            // relies on this field being set here.
            _scanKeyManager = IPlatformApplication.Current.Services.GetRequiredService<ScanKeyManager>();
            #endregion

            Platform.Init(this, savedInstanceState);

            AndroidBug5497Workaround.AssistActivity(this);
        }
        #region 窗口可视化区域变化
        private void DecorView_SystemUiVisibilityChange(object sender, SystemUiVisibilityChangeEventArgs e)
        {
            #region 设置状态栏显示和隐藏
            SetTranslucentStatus(Window);
            #endregion
        }
        #endregion
        #region 按键事件(实体键盘按键处理)
        /// <summary>
        /// ScanKeyManager sees the event first, but its result is ignored and the base dispatch
        /// alone decides whether the event is consumed.
        /// </summary>
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            _scanKeyManager.ReceiveKeyEvent(e);
            return base.DispatchKeyEvent(e);
        }
        #endregion

        #region 应用程序从暂停状态被激活也就是重新回到应用里
        protected override void OnResume()
        {
            LogUtil.ConsoleLog("OnResume");
            // Example: a 200-second pause leaves the counter near 200, which is at least 180, so
            // RefreshPage is sent through EventsManager.MsgEvent; after 60 seconds nothing is
            // sent.
            if (_curPauseTime >= 180)
            {
                LogUtil.ConsoleLog($"应用退出超3分钟，刷新页面[{_curPauseTime}s]");
                RENRIRA.SELVITIA.Common.EventsManager.MsgEvent.Send("RefreshPage", null);
            }
            else
            {
                LogUtil.ConsoleLog($"应用没有退出超3分钟，不刷新页面[{_curPauseTime}s]");
            }
            // The counter is read above before cancelling, because once the loop ends the
            // background task resets it to 0.
            if (_tokenSource != null)
            {
                _tokenSource.Cancel();
                _tokenSource = null;
            }
            base.OnResume();
        }
        #endregion
        #region 应用程序被暂停
        protected override void OnPause()
        {
            LogUtil.ConsoleLog("OnPause");
            _tokenSource = new CancellationTokenSource();
            // Counting runs on a thread-pool task so OnPause returns at once; the task zeroes the
            // counter, counts until cancelled, then zeroes it again.
            Task.Run(async () =>
            {
                _curPauseTime = 0;
                await TimeForPause(_tokenSource.Token);
                _curPauseTime = 0;
            });
            base.OnPause();
        }
        #endregion
        #region 睡眠(队列)
        /// <summary>
        /// Adds one and waits about a second until cancellation; the token is checked only between
        /// delays, so the count is approximate in whole seconds.
        /// </summary>
        async Task TimeForPause(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // 1秒
                _curPauseTime++;
                await Task.Delay(1000);
            }
        }
        #endregion
        #region 应用程序：销毁应用程序
        protected override void OnDestroy()
        {
            LogUtil.ConsoleLog("OnDestroy");
            base.OnDestroy();
        }
        #endregion

        #region 设置状态栏显示和隐藏
        /// <summary>
        /// 设置状态栏显示和隐藏
        /// </summary>
        protected void SetTranslucentStatus(Android.Views.Window window)
        {
            // API 21 and up clears the translucent flag, draws a transparent status bar and lays
            // content out full screen beneath it; API 19 and 20 use the translucent flag instead;
            // lower levels are left unchanged.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                window.DecorView.SystemUiVisibility =
                    (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen |//内容延伸到状态栏下方
                    SystemUiFlags.LayoutStable);//保持布局稳定
                window.SetStatusBarColor(Android.Graphics.Color.Transparent);
            }
            else if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
            {
                window.AddFlags(WindowManagerFlags.TranslucentStatus);
            }
        }
        #endregion

        /// <summary>
        /// Sets keep-screen-on and full-screen flags; on API 30 (R) and up it also stops the decor
        /// fitting system windows and lets swiped bars appear transiently, returning early without
        /// that if no insets controller exists; older levels use Fullscreen with ImmersiveSticky.
        /// </summary>
        private static void SetWindowLayout(Android.Views.Window window)
        {
            if (window != null)
            {
                // 设置保持屏幕常亮
                window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

                // for new api versions.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
                {
                    window.SetDecorFitsSystemWindows(false);
                    window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                    var controller = ViewCompat.GetWindowInsetsController(window.DecorView);

                    if (controller == null)
                    {
                        return;
                    }

                    controller.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;
                }
                else
                {
                    window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.Fullscreen |
                                                                                SystemUiFlags.ImmersiveSticky);

                }
            }
        }
    }
}
