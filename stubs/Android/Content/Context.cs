// Stand-in for Mono.Android's Android.Content.Context: the members the apps call.
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// The process-wide context.
        /// </summary>
        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual string PackageName => Microsoft.Maui.ApplicationModel.AppInfo.PackageName;

        public virtual Resources Resources { get; } = new Resources();

        /// <summary>
        /// Starts the activity the intent names. No other app is installed here, so nothing starts.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
        }

        /// <summary>
        /// Name of the serial port service (SerialManager).
        /// </summary>
        public const string SerialService = "serial";

        private static readonly Android.Hardware.SerialManager serialManager = new Android.Hardware.SerialManager();

        /// <summary>
        /// The system service of that name; null for a service this device lacks.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case SerialService:
                    return serialManager;
                default:
                    return null;
            }
        }
    }
}
