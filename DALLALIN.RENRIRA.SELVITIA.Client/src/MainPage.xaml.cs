/*
 * Hosts the Blazor WebView page and adjusts the native Android WebView beneath it. When the
 * WebView is initialised, it fixes text zoom, routes key presses, enables file-URL access and
 * swallows long presses. Once the page has loaded, it reads the Chrome version from the user-agent
 * string and quits the app if that version is below 66. The Back key never reaches the WebView; it
 * asks NavBackManager to go back instead.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Components.WebView;
using Android.Content;
using static Android.Views.View;
using Microsoft.Extensions.DependencyInjection;

namespace DALLALIN.RENRIRA.SELVITIA.Client;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();

        // Removing before adding keeps this handler subscribed exactly once.
        blazorWebView.BlazorWebViewInitialized -= BlazorWebView_BlazorWebViewInitialized;
        blazorWebView.BlazorWebViewInitialized += BlazorWebView_BlazorWebViewInitialized;

        Loaded += async (s, e) =>
        {
            if (blazorWebView.Handler.PlatformView is Android.Webkit.WebView webView)
            {
                //检查webview内核版本
                var jsonWebViews = webView.Settings.UserAgentString.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var chromeVer = 0;
                var chromeVerStr = string.Empty;
                // Example: the token "Chrome/65.0.3325.109" becomes "65.0.3325.109", then 65 from
                // the part before the first dot; 65 is below 66, so the alert shows and the app
                // quits. Without a chrome/ token the version stays 0 and the check is skipped.
                foreach (var item in jsonWebViews)
                {
                    var tempStr = item.Trim().ToLower();
                    if (tempStr.StartsWith("chrome/"))
                    {
                        chromeVerStr = tempStr.Substring(tempStr.IndexOf("chrome/") + "chrome/".Length);
                        break;
                    }
                }
                if (!string.IsNullOrWhiteSpace(chromeVerStr))
                {
                    chromeVer = chromeVerStr.Split(".").FirstOrDefault().ToInt();
                }
                //低版本退出系统
                if (chromeVer > 0 && chromeVer < 66)
                {
                    await DisplayAlert("提示", $"当前系统版本[{chromeVerStr}]过低，无法使用！", "确定");
                    #region android-退出应用
                    Application.Current.Quit();
                    #endregion
                    return;
                }
            }
            await Task.CompletedTask;
        };
    }
    #region WebView初始化完成事件
    private void BlazorWebView_BlazorWebViewInitialized(object sender, BlazorWebViewInitializedEventArgs e)
    {
        #region 重置缩放率（避免伸缩调用为）
        // Keeps text at 100% so the system font-size setting does not scale the page.
        e.WebView.Settings.TextZoom = 100;
        #endregion

        #region 监听回车键
        e.WebView.KeyPress -= WebView_KeyPress;
        e.WebView.KeyPress += WebView_KeyPress;
        #endregion

        #region 允许读取文件
        e.WebView.Settings.AllowFileAccess = true;
        e.WebView.Settings.AllowUniversalAccessFromFileURLs = true;
        e.WebView.Settings.AllowFileAccessFromFileURLs = true;
        #endregion

        #region 禁止长按事件
        e.WebView.SetOnLongClickListener(new OnLongClickListener());
        #endregion
    }
    #endregion

    #region WebView按键事件
    private void WebView_KeyPress(object sender, KeyEventArgs e)
    {
        LogUtil.ConsoleLog($"[WebView_KeyPress]{sender.GetType().ToString()}");

        // Both down and up events for Back are marked handled, but GoBack runs only on the up
        // event, so one press navigates once.
        if (e.KeyCode == Android.Views.Keycode.Back)//屏蔽返回键
        {
            e.Handled = true;
            if (e.Event.Action == Android.Views.KeyEventActions.Up)
            {
                IPlatformApplication.Current.Services.GetRequiredService<Client.Common.NavBackManager>().GoBack();
            }
        }
        else
        {
            e.Handled = false;
        }
    }
    #endregion

    #region class-对话框点击退出的事件
    private class DialogInterfaceOnClickListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnClickListener
    {
        public void OnClick(Android.Content.IDialogInterface dialog, int which)
        {
            //退出系统
            Application.Current.Quit();
        }
    }
    #endregion
}
public class OnLongClickListener : Java.Lang.Object, IOnLongClickListener
{
    /// <summary>
    /// Returning true consumes the long click, so the WebView's own long-press handling does not
    /// run.
    /// </summary>
    public bool OnLongClick(Android.Views.View v)
    {
        return true;
    }
}
