/*
 * Android application entry point that hands MAUI startup to MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace DALLALIN.RENRIRA.SELVITIA.Client;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
