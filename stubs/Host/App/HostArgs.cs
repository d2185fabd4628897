// Stand-in for MAUI's Android platform: the host's command line and the host page it serves.
using System.Text.RegularExpressions;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Host
{
    public class HostArgs
    {
        public string App { get; set; } = "selvitia";
        public string Urls { get; set; } = "http://127.0.0.1:5000";
        public string Api { get; set; } = "http://127.0.0.1:5080";
        public string Mqtt { get; set; } = "1883";
        public string Data { get; set; }

        public static HostArgs Parse(string[] args)
        {
            var options = new HostArgs();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--urls": options.Urls = args[++i]; break;
                    case "--api": options.Api = args[++i]; break;
                    case "--data": options.Data = args[++i]; break;
                    case "--mqtt": options.Mqtt = args[++i]; break;
                    default: if (!args[i].StartsWith("-")) options.App = args[i].ToLowerInvariant(); break;
                }
            }
            return options;
        }

        public static string FindRepo()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "DALLALIN.RENRIRA.sln"))) dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("DALLALIN.RENRIRA.sln");
        }

        /// <summary>
        /// The web view's host page with Blazor Server's script in place of the web view's, adding the
        /// root component at its selector once Blazor has started.
        /// </summary>
        public static string RewriteHostPage(string html, string selector)
        {
            var start = "<script src=\"_framework/blazor.server.js\" autostart=\"false\"></script>\n"
                + $"<script>Blazor.start().then(() => Blazor.rootComponents.add(document.querySelector('{selector}'), 'app-root', {{}}));</script>\n"
                + "<script src=\"hostkeys.js\"></script>";
            return Regex.Replace(html, "<script[^>]*_framework/blazor\\.webview\\.js[^>]*>\\s*</script>", start);
        }
    }

    /// <summary>
    /// Serves only the *.razor.js files of the app's source folder.
    /// </summary>
    public class ModuleFileProvider(string root) : IFileProvider
    {
        private readonly PhysicalFileProvider _files = new(root);

        public IFileInfo GetFileInfo(string subpath) => subpath.EndsWith(".razor.js") ? _files.GetFileInfo(subpath) : new NotFoundFileInfo(subpath);

        public IDirectoryContents GetDirectoryContents(string subpath) => NotFoundDirectoryContents.Singleton;

        public IChangeToken Watch(string filter) => NullChangeToken.Singleton;
    }
}
