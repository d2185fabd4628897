/*
 * Launcher activity that hosts the MAUI app on Android. OnCreate installs the shared JSON settings
 * as Newtonsoft's defaults, takes the ScanKeyManager from the service container and starts USB
 * plug listening; after that every key event reaches the scan manager before normal dispatch.
 * OnPause starts a background loop that counts seconds while the app is paused, and OnResume stops
 * it, asking pages to refresh when the pause lasted at least 180 seconds.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Maui;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Printers;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using View = Android.Views.View;

namespace DALLALIN.RENRIRA.AndroidClient;

/// <summary>
/// Android handles these configuration changes itself instead of recreating the activity, so
/// rotation, keyboard or density changes keep the running page state.
/// </summary>
[Activity(Theme="@style/MyAppTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    /// <summary>
    /// Shared serializer settings; dates are written as date only, so any time of day is dropped.
    /// </summary>
    private static readonly JsonSerializerSettings _jsonSetting = new()
    {
        ContractResolver = new ContractResolver(),
        DateFormatString = "yyyy-MM-dd"
    };

    private ScanKeyManager? _scanKeyManager;
    private CancellationTokenSource _tokenSource = null!;
    /// <summary>
    /// Seconds since the last pause. The background loop writes it and OnResume reads it on the UI
    /// thread.
    /// </summary>
    private int _curPauseTime;

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        LogUtil.ConsoleLog("OnCreate");
        base.OnCreate(savedInstanceState);

        // Set after base.OnCreate so every later JsonConvert call without its own settings uses
        // the date-only format and this ContractResolver.
        JsonConvert.DefaultSettings = () => _jsonSetting;

        #region 依赖注入
        // GetRequiredService throws when ScanKeyManager is not registered, so it has to be in the
        // app's service registrations before this activity starts.
        _scanKeyManager = IPlatformApplication.Current.Services.GetRequiredService<ScanKeyManager>();
        #endregion

        #region USB设备插拔监听（打印机、扫码盒）
        UsbDeviceManager.Register();
        #endregion
    }

    #region 按键事件(实体键盘、扫码枪按键处理)
    public override bool DispatchKeyEvent(KeyEvent e)
    {
        // The scan manager sees the event first; the base dispatch still runs and its result is
        // returned, so the key also reaches the focused view.
        _scanKeyManager?.ReceiveKeyEvent(e);
        return base.DispatchKeyEvent(e);
    }
    #endregion

    #region 应用程序从暂停状态被激活
    protected override void OnResume()
    {
        LogUtil.ConsoleLog("OnResume");
        //离开超过3分钟，通知页面刷新
        if (_curPauseTime >= 180)
        {
            // Sent before the counter is cancelled, so the value read here is the full pause
            // length; the loop only resets it after it notices cancellation.
            EventsManager.MsgEvent.Send(BusinessConsts.REFRESH_PAGE, null);
        }
        if (_tokenSource != null)
        {
            // The loop sees the cancellation at its next check, within about a second, leaves and
            // resets the count to 0.
            _tokenSource.Cancel();
            _tokenSource = null!;
        }
        base.OnResume();
    }
    #endregion

    #region 应用程序被暂停
    protected override void OnPause()
    {
        LogUtil.ConsoleLog("OnPause");
        // A new source for each pause; OnResume cancels it and drops the reference.
        _tokenSource = new CancellationTokenSource();
        var token = _tokenSource.Token;
        Task.Run(async () =>
        {
            //每秒计数，直到重新激活
            _curPauseTime = 0;
            while (!token.IsCancellationRequested)
            {
                // One increment per one-second delay, so the count is roughly the seconds paused;
                // 180 increments, about three minutes, triggers the refresh on resume.
                _curPauseTime++;
                await Task.Delay(1000);
            }
            _curPauseTime = 0;
        });
        base.OnPause();
    }
    #endregion
}

/// <summary>
/// Derives from Java.Lang.Object so Android views can take an instance as their
/// IOnLongClickListener.
/// </summary>
public class OnLongClickListener : Java.Lang.Object, View.IOnLongClickListener
{
    /// <summary>
    /// Returning true consumes every long press, so the default long-press handling never runs.
    /// </summary>
    public bool OnLongClick(View? v) => true;
}

public class AndroidBug5497Workaround
{
    private bool isImmersed;
    private View mChildOfContent;
    private FrameLayout.LayoutParams frameLayoutParams;
    private int usableHeightPrevious;
}
