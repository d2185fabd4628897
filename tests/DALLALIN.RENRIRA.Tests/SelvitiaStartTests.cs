using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The SELVITIA app starts as Android starts it: MainApplication builds the MAUI app, App and MainPage are
/// made, and the page's BlazorWebView names the root component the host serves.
/// </summary>
[Collection("api")]
public class SelvitiaStartTests
{
    [Fact]
    public void AppBuildsWithRoutesRootAndServices()
    {
        _ = TestPlatform.ApiPort;
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();

        Assert.NotNull(IPlatformApplication.Current.Services.GetService<CommonService>());
        Assert.NotNull(new App());
        var webView = new MainPage().FindByName<BlazorWebView>("blazorWebView");
        Assert.Equal("wwwroot/index.html", webView.HostPage);
        var root = Assert.Single(webView.RootComponents);
        Assert.Equal("#app", root.Selector);
        Assert.Equal(typeof(Routes), root.ComponentType);
    }
}
