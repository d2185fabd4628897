/*
 * Hosts the Blazor web view and, once Android creates the native WebView, fixes its text zoom and
 * replaces its long-press handling.
 */
using Microsoft.AspNetCore.Components.WebView;

namespace DALLALIN.RENRIRA.AndroidClient;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();

        // Removing before adding keeps a single subscription even if this runs again.
        blazorWebView.BlazorWebViewInitialized -= BlazorWebView_BlazorWebViewInitialized;
        blazorWebView.BlazorWebViewInitialized += BlazorWebView_BlazorWebViewInitialized;
    }

    #region WebView初始化完成事件
    private void BlazorWebView_BlazorWebViewInitialized(object sender, BlazorWebViewInitializedEventArgs e)
    {
        //重置缩放率（系统字体大小不影响页面布局）
        e.WebView.Settings.TextZoom = 100;

        //禁止长按事件
        e.WebView.SetOnLongClickListener(new OnLongClickListener());
    }
    #endregion
}
