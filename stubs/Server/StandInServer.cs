// Stand-in for the backend that can't be had: builds and starts the web host that answers the apps' APIs.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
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
        public static async Task<WebApplication> StartAsync(string url, string dataDir, string seedFile)
        {
            var app = Build(url, dataDir, seedFile);
            await app.StartAsync();
            return app;
        }

        /// <summary>
        /// Builds the server without starting it.
        /// </summary>
        public static WebApplication Build(string url, string dataDir, string seedFile)
        {
            Directory.CreateDirectory(dataDir);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();

            app.MapGet("/", () => Results.Text("ok"));
            app.MapSelvitia(SelvitiaBackend.Create(dataDir, seedFile));
            return app;
        }
    }
}
