// Stand-in for Mono.Android's Android.App.Application: the application context the apps read.
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; set; } = new Application();

        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Called once when the app's process starts, before any activity.
        /// </summary>
        public virtual void OnCreate()
        {
        }
    }
}
