using Android.App;
using Android.Content.PM;
using Android.Widget;
using Microsoft.Maui;
using Newtonsoft.Json;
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
    private int _curPauseTime;
}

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
