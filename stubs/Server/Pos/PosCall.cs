// Stand-in for the backend that can't be had: one POS API call as a handler sees it (the signed request,
// the terminal that signed it, its payload and the headers the client's BaseApi sends).
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos
{
    /// <summary>
    /// One call of POST /api (or /api/upload/zip).
    /// </summary>
    public class PosCall
    {
        public RequestModel Request { get; init; }

        /// <summary>
        /// The registered terminal whose AppKey signed the request.
        /// </summary>
        public PosTerminal Terminal { get; init; }

        /// <summary>
        /// The payload JSON (RequestModel.data); empty when the client sent none.
        /// </summary>
        public string DataJson { get; init; }

        /// <summary>
        /// The request headers (tenantId, posNo, storeNo, terminalType, workerId).
        /// </summary>
        public IHeaderDictionary Headers { get; init; }

        /// <summary>
        /// The uploaded files (/api/upload/zip only).
        /// </summary>
        public IFormFileCollection Files { get; init; }

        public PosData Data { get; init; }

        public PosBackend Backend { get; init; }

        /// <summary>
        /// The payload read as <typeparamref name="T"/>; a new T when the client sent none.
        /// </summary>
        public T Body<T>() where T : new()
        {
            if (string.IsNullOrWhiteSpace(DataJson))
            {
                return new T();
            }
            return JsonConvert.DeserializeObject<T>(DataJson, Backend.JsonSettings) ?? new T();
        }

        /// <summary>
        /// The payload of an anonymous object (e.g. {storeId, pageNumber, pageSize}).
        /// </summary>
        public JObject Body() => _body ??= Body<JObject>();

        private JObject _body;

        /// <summary>
        /// One field of the payload as text, whatever the case of its name (the client writes both storeId and StoreId).
        /// </summary>
        public string Str(string name) => Body().GetValue(name, StringComparison.OrdinalIgnoreCase)?.ToString();

        /// <summary>
        /// One field of the payload as a number; <paramref name="defaultValue"/> when missing.
        /// </summary>
        public int Int(string name, int defaultValue = 0) => int.TryParse(Str(name), out var value) ? value : defaultValue;

        /// <summary>
        /// The store the call is about: the payload's storeId, else the terminal's store.
        /// </summary>
        public string StoreId
        {
            get
            {
                var storeId = Str("storeId");
                return string.IsNullOrEmpty(storeId) ? Terminal?.storeId : storeId;
            }
        }
    }

    /// <summary>
    /// A refusal: answered as an envelope with Code != 0 and the message the client shows.
    /// </summary>
    public class PosApiException(string message, int code = PosBackend.CodeFail) : Exception(message)
    {
        public int Code { get; } = code;
    }
}
