// Stand-in for MAUI's Android platform and its BlazorWebView. It gives MAUI Essentials their platform part,
// starts the app as Android would, reads the BlazorWebView's host page and root component, and serves that
// component with Blazor Server (interactive, no prerendering) on 127.0.0.1 with the services the app registered.
//   dotnet run --project stubs/Host/App -- selvitia|pos [--urls http://127.0.0.1:5000] [--api http://127.0.0.1:5080] [--mqtt 1883] [--data DIR]
using Host;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.FileProviders;

var options = HostArgs.Parse(args);
var repo = HostArgs.FindRepo();
var apps = new Dictionary<string, (string Src, string Package, string ApiVariable, string ApiPath, Type Application, Type Activity)>
{
    ["selvitia"] = (Path.Combine(repo, "DALLALIN.RENRIRA.SELVITIA.Client", "src"), "com.renrira.selvitia", "SELVITIA_API_URL", "/app/api",
        typeof(DALLALIN.RENRIRA.SELVITIA.Client.MainApplication), typeof(DALLALIN.RENRIRA.SELVITIA.Client.MainActivity)),
    ["pos"] = (Path.Combine(repo, "DALLALIN.RENRIRA.AndroidClient", "src"), "com.renrira.pos", "POS_API_URL", "",
        typeof(DALLALIN.RENRIRA.AndroidClient.MainApplication), typeof(DALLALIN.RENRIRA.AndroidClient.MainActivity)),
};
var target = apps[options.App];

// The app's server address setting points at the server stand-in.
Environment.SetEnvironmentVariable(target.ApiVariable, options.Api.TrimEnd('/') + target.ApiPath);
Environment.SetEnvironmentVariable("POS_MQTT_HOST", "127.0.0.1");
Environment.SetEnvironmentVariable("POS_MQTT_PORT", options.Mqtt);
// The barcode scales' LAN is this machine's loopback, where the scale stand-in listens.
Environment.SetEnvironmentVariable("POS_SCALE_LAN", "127.");
HostPlatform.EssentialsPlatform.Init(options.Data ?? Path.Combine(repo, ".data", options.App), target.Src, target.Package);

var runtime = new AndroidRuntime();
runtime.Start(target.Application, target.Activity);
KeyInput.Runtime = runtime;
var mauiServices = IPlatformApplication.Current.Services;
var root = runtime.WebView.RootComponents.Single();

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.WebHost.UseStaticWebAssets();
builder.WebHost.UseUrls(options.Urls);
// The app's registrations: singletons are the very instances the app already uses; the rest are
// created per circuit as the web view would. The web view's own services are Blazor Server's here.
foreach (var descriptor in BlazorWebViewServiceCollectionExtensions.Services.Except(BlazorWebViewServiceCollectionExtensions.WebViewServices))
{
    if (descriptor.Lifetime == ServiceLifetime.Singleton && !descriptor.ServiceType.IsGenericTypeDefinition && !descriptor.IsKeyedService)
    {
        builder.Services.TryAdd(ServiceDescriptor.Singleton(descriptor.ServiceType, _ => mauiServices.GetService(descriptor.ServiceType)));
    }
    else
    {
        builder.Services.TryAdd(descriptor);
    }
}
// A phone has one WebView: a page left or reloaded is disposed at once, so the app's singletons
// (overlays, key callbacks) serve only the page that is open.
builder.Services.AddServerSideBlazor(o =>
{
    o.RootComponents.RegisterForJavaScript(root.ComponentType, "app-root");
    o.DisconnectedCircuitMaxRetained = 0;
});

var web = builder.Build();
var hostPage = Path.Combine(target.Src, runtime.WebView.HostPage);
web.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.GetDirectoryName(hostPage)) });
// Collocated *.razor.js modules sit beside their components, as the app package lays them out.
web.UseStaticFiles(new StaticFileOptions { FileProvider = new ModuleFileProvider(target.Src) });
web.UseStaticFiles();
web.MapBlazorHub();
// Every page address (the app's routes) answers the host page; Blazor routes it.
web.MapFallback(() => Results.Content(HostArgs.RewriteHostPage(File.ReadAllText(hostPage), root.Selector), "text/html"));
web.Lifetime.ApplicationStopping.Register(runtime.Pause);
Console.WriteLine($"{options.App} is served at {options.Urls} (API {options.Api})");
web.Run();
