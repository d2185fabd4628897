// Stand-in for the backend that can't be had: builds and starts the web host that answers the apps' APIs.
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using StandIn.Server.Pos;
using StandIn.Server.Selvitia;

namespace StandIn.Server
{
    /// <summary>
    /// The stand-in server host. Tests start it in-process on a free loopback port; Program.cs starts it from the command line.
    /// </summary>
    public static class StandInServer
    {
        /// <summary>
        /// Builds and starts the server on <paramref name="url"/> (e.g. http://127.0.0.1:5080).
        /// <paramref name="dataDir"/> holds what the server writes (uploaded files); <paramref name="seedFile"/> is the seed.json the data is read from.
        /// </summary>
        public static Task<WebApplication> StartAsync(string url, string dataDir, string seedFile) => StartAsync(url, dataDir, seedFile, 0);

        /// <summary>
        /// Builds and starts the server, and the POS MQTT broker on 127.0.0.1:<paramref name="mqttPort"/> (0: no broker).
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url, string dataDir, string seedFile, int mqttPort, string printerAddress = null, string scaleAddress = null)
        {
            var app = Build(url, dataDir, seedFile, mqttPort, printerAddress, scaleAddress);
            await app.StartAsync();
            return app;
        }

        /// <summary>
        /// Builds the server without starting it.
        /// </summary>
        public static WebApplication Build(string url, string dataDir, string seedFile) => Build(url, dataDir, seedFile, 0);

        /// <summary>
        /// Builds the server without starting it; with <paramref name="mqttPort"/> above 0 the host also runs the POS MQTT broker
        /// (a <see cref="PosMqttBroker"/> service) on that port; with <paramref name="printerAddress"/> (a loopback address) the
        /// network printer stand-in (<see cref="PrinterListener"/>) listens there on port 9100; with <paramref name="scaleAddress"/>
        /// (a loopback address) the barcode scale stand-in (<see cref="ScaleListener"/>) listens there on port 4100.
        /// </summary>
        public static WebApplication Build(string url, string dataDir, string seedFile, int mqttPort, string printerAddress = null, string scaleAddress = null)
        {
            Directory.CreateDirectory(dataDir);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (mqttPort > 0)
            {
                builder.Services.AddSingleton(sp => new PosMqttBroker(mqttPort));
                builder.Services.AddHostedService(sp => sp.GetRequiredService<PosMqttBroker>());
            }
            if (!string.IsNullOrEmpty(printerAddress))
            {
                builder.Services.AddSingleton(sp => new PrinterListener(IPAddress.Parse(printerAddress), dataDir));
                builder.Services.AddHostedService(sp => sp.GetRequiredService<PrinterListener>());
            }
            if (!string.IsNullOrEmpty(scaleAddress))
            {
                builder.Services.AddSingleton(sp => new ScaleListener(IPAddress.Parse(scaleAddress), ScaleListener.DefaultPort, dataDir));
                builder.Services.AddHostedService(sp => sp.GetRequiredService<ScaleListener>());
            }
            var app = builder.Build();

            app.MapGet("/", () => Results.Text("ok"));
            app.MapGet("/admin/printer", (IServiceProvider sp) => Results.Text(string.Join("\n----\n", sp.GetService<PrinterListener>()?.Jobs ?? []), "text/plain; charset=utf-8"));
            app.MapGet("/admin/scale", (IServiceProvider sp) => Results.Text(string.Join("\n", sp.GetService<ScaleListener>()?.Records ?? []), "text/plain; charset=utf-8"));
            app.MapSelvitia(SelvitiaBackend.Create(dataDir, seedFile));
            app.MapPos(PosBackend.Create(dataDir, seedFile));
            return app;
        }
    }
}
