/*
 * Android application entry class: the platform constructs it with a native handle, and it builds
 * the MAUI app through MauiProgram.
 */
using Android.App;
using Android.Runtime;

namespace DALLALIN.RENRIRA.AndroidClient;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    /// <summary>
    /// Android进程启动时在这里创建整个MAUI应用（含服务）
    /// </summary>
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
