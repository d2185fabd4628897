// Stand-in for the Android runtime that starts a MAUI app: it creates the application and the launcher
// activity and calls their life-cycle methods, as Android does, then builds the app's window and reads
// the BlazorWebView that MainPage holds.
using System.Reflection;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Host
{
    public class AndroidRuntime
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public Android.App.Activity Activity { get; private set; }

        public BlazorWebView WebView { get; private set; }

        public Android.Webkit.WebView PlatformWebView => (Android.Webkit.WebView)WebView.Handler.PlatformView;

        /// <summary>
        /// Starts the app: application OnCreate, activity OnCreate and OnResume, App's window with MainPage.
        /// </summary>
        public void Start(Type applicationType, Type activityType)
        {
            var application = (MauiApplication)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();

            Activity = (Android.App.Activity)Activator.CreateInstance(activityType);
            Call(Activity, "OnCreate", new Bundle());
            Call(Activity, "OnResume");

            // The platform asks the application for its window, which the application then lists, as under MAUI.
            var app = (IApplication)application.Application;
            var window = (Microsoft.Maui.Controls.Window)app.CreateWindow(null);
            WebView = Find<BlazorWebView>(window.Page);
            WebView.OnBlazorWebViewInitialized(new BlazorWebViewInitializedEventArgs { WebView = PlatformWebView });
        }

        public void Pause() => Call(Activity, "OnPause");

        public void Resume() => Call(Activity, "OnResume");

        /// <summary>
        /// A hardware key: the activity sees it first, then the web view, as on a device.
        /// </summary>
        public void Key(KeyEvent e)
        {
            if (!Activity.DispatchKeyEvent(e))
            {
                PlatformWebView.DispatchKeyEvent(e);
            }
        }

        private static object Call(object target, string method, params object[] args)
        {
            var info = target.GetType().GetMethods(Instance).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            return info.Invoke(target, args);
        }

        private static T Find<T>(Element element) where T : Element
        {
            if (element is T found)
            {
                return found;
            }
            return element.LogicalChildren.OfType<Element>().Select(Find<T>).FirstOrDefault(o => o != null);
        }
    }
}
