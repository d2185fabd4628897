// Stand-in for the backend that can't be had: the SELVITIA routes (POST /app/api, GET /app/files/..., GET /app/release/...).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;

namespace StandIn.Server.Selvitia
{
    public static class SelvitiaEndpoints
    {
        /// <summary>
        /// Path under which uploaded files are served; the login's OSSAccessDomain is the server address plus this.
        /// </summary>
        public const string FilesPath = "/app/files";

        /// <summary>
        /// Path under which the app's release packages (release/ beside the program) are downloaded; get.new.version
        /// answers the newest one's address under it.
        /// </summary>
        public const string ReleasePath = "/app/release";

        /// <summary>
        /// Maps the SELVITIA API and the uploaded files onto <paramref name="app"/>.
        /// </summary>
        public static IEndpointRouteBuilder MapSelvitia(this IEndpointRouteBuilder app, SelvitiaBackend backend)
        {
            app.MapPost("/app/api", new RequestDelegate(backend.HandleAsync));
            var contentTypes = new FileExtensionContentTypeProvider();
            app.MapGet(FilesPath + "/{**path}", (string path) =>
            {
                var root = Path.GetFullPath(backend.FilesDir);
                var full = Path.GetFullPath(Path.Combine(root, path ?? string.Empty));
                if (!full.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(full))
                {
                    return Results.NotFound();
                }
                if (!contentTypes.TryGetContentType(full, out var contentType))
                {
                    contentType = "application/octet-stream";
                }
                return Results.File(full, contentType);
            });
            app.MapGet(ReleasePath + "/{name}", (string name) =>
            {
                var full = Path.Combine(AppContext.BaseDirectory, "release", Path.GetFileName(name));
                return File.Exists(full) ? Results.File(full, "application/vnd.android.package-archive") : Results.NotFound();
            });
            return app;
        }
    }
}
