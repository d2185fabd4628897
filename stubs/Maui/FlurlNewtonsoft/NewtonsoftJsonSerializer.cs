// Stand-in for the Flurl.Http.Newtonsoft package (not served for Flurl 4): Flurl's JSON reading and
// writing done by Newtonsoft.Json.
using Flurl.Http.Configuration;
using Newtonsoft.Json;

namespace Flurl.Http.Newtonsoft
{
    public class NewtonsoftJsonSerializer : ISerializer
    {
        private readonly JsonSerializerSettings _settings;

        /// <summary>
        /// settings null: JsonConvert.DefaultSettings apply.
        /// </summary>
        public NewtonsoftJsonSerializer(JsonSerializerSettings settings = null)
        {
            _settings = settings;
        }

        public string Serialize(object obj) => JsonConvert.SerializeObject(obj, _settings);

        public T Deserialize<T>(string s) => s == null ? default : JsonConvert.DeserializeObject<T>(s, _settings);

        public T Deserialize<T>(Stream stream)
        {
            using var reader = new StreamReader(stream);
            using var jsonReader = new JsonTextReader(reader);
            return JsonSerializer.CreateDefault(_settings).Deserialize<T>(jsonReader);
        }
    }
}
