// Stand-in for the Flurl.Http.Newtonsoft package (not served for Flurl 4): makes every Flurl client
// read and write JSON with Newtonsoft.Json.
using Flurl.Http.Configuration;
using Newtonsoft.Json;

namespace Flurl.Http.Newtonsoft
{
    public static class ClientCacheExtensions
    {
        public static IFlurlClientCache UseNewtonsoft(this IFlurlClientCache cache, JsonSerializerSettings settings = null)
        {
            return cache.WithDefaults(builder => builder.Settings.JsonSerializer = new NewtonsoftJsonSerializer(settings));
        }
    }
}
