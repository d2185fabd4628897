// Stand-in for MAUI's Android-only Microsoft.Maui.MauiApplication: the Android application that
// builds the MAUI app when the process starts and makes it IPlatformApplication.Current.
using Android.Runtime;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        protected abstract MauiApp CreateMauiApp();

        public IServiceProvider Services { get; protected set; }

        public IApplication Application { get; protected set; }

        public override void OnCreate()
        {
            var mauiApp = CreateMauiApp();
            Services = mauiApp.Services;
            IPlatformApplication.Current = this;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }
}
