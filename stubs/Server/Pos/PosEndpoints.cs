// Stand-in for the backend that can't be had: the POS routes (POST /api, /api/extend, /api/upload/zip).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace StandIn.Server.Pos
{
    public static class PosEndpoints
    {
        /// <summary>
        /// Maps the POS API onto <paramref name="app"/>.
        /// </summary>
        public static IEndpointRouteBuilder MapPos(this IEndpointRouteBuilder app, PosBackend backend)
        {
            app.MapPost("/api", new RequestDelegate(backend.HandleAsync));
            app.MapPost("/api/extend", new RequestDelegate(backend.HandleExtendAsync));
            app.MapPost("/api/upload/zip", new RequestDelegate(backend.HandleUploadAsync));
            Handlers.PosShellHandlers.Map(app, backend);
            Handlers.PosTakeoutDepositHandlers.MapAdmin(app, backend);
            Handlers.PosCheckoutHandlers.MapAdmin(app, backend);
            return app;
        }
    }
}
