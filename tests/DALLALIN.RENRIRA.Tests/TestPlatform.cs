using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// What the tests share: Essentials' platform part, the app's service container and the loopback
/// address the apps' API settings point at (set once per test process, before the apps read it).
/// </summary>
public static class TestPlatform
{
    public static readonly int ApiPort = FreePort();

    /// <summary>
    /// The POS broker's port: MqttJob reads its address once per process, whichever test starts it first.
    /// </summary>
    public static readonly int MqttPort = FreePort();

    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "renrira-tests-" + Environment.ProcessId);

    static TestPlatform()
    {
        Environment.SetEnvironmentVariable("SELVITIA_API_URL", $"http://127.0.0.1:{ApiPort}/app/api");
        Environment.SetEnvironmentVariable("POS_API_URL", $"http://127.0.0.1:{ApiPort}");
        Environment.SetEnvironmentVariable("POS_MQTT_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("POS_MQTT_PORT", MqttPort.ToString());
        Environment.SetEnvironmentVariable("POS_SCALE_LAN", "127.");
        HostPlatform.EssentialsPlatform.Init(DataDir, AppContext.BaseDirectory, "com.renrira.tests");
    }

    /// <summary>
    /// Makes services the app's current ones, as the platform does when the app starts.
    /// </summary>
    public static void UseServices(IServiceProvider services)
    {
        IPlatformApplication.Current = new PlatformApplication(services);
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private class PlatformApplication(IServiceProvider services) : IPlatformApplication
    {
        public IServiceProvider Services => services;

        public IApplication Application => null;
    }
}
