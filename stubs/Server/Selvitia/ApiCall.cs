// Stand-in for the backend that can't be had: one SELVITIA API call as a handler sees it (the signed
// request, its session, its payload and files).
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Selvitia
{
    /// <summary>
    /// A signed-in worker: the AppKey/AppSecret pair the login handed out and who it belongs to.
    /// </summary>
    public class SelvitiaSession
    {
        public string AppKey { get; set; }
        public string AppSecret { get; set; }
        public string TenantId { get; set; }
        public long WorkerId { get; set; }
        public long BelongStoreId { get; set; }
        public long OprStoreId { get; set; }
        public bool IsHeadStore { get; set; }
    }

    /// <summary>
    /// One call of POST /app/api.
    /// </summary>
    public class ApiCall
    {
        public RequestData Request { get; init; }

        /// <summary>
        /// The session the request was signed with; null for calls made before login.
        /// </summary>
        public SelvitiaSession Session { get; init; }

        /// <summary>
        /// The payload JSON (data uncompressed when the compress header says 1); empty when the client sent none.
        /// </summary>
        public string DataJson { get; init; }

        public IFormFileCollection Files { get; init; }

        /// <summary>
        /// The address the client reached the server under, e.g. http://127.0.0.1:5080.
        /// </summary>
        public string BaseUrl { get; init; }

        public SelvitiaData Data { get; init; }

        public SelvitiaBackend Backend { get; init; }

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
        /// The payload of an anonymous object (e.g. {id}, {oldPwd,newPwd}).
        /// </summary>
        public JObject Body() => Body<JObject>();

        /// <summary>
        /// The signed-in worker's session; refused when the call came without one.
        /// </summary>
        public SelvitiaSession NeedSession()
        {
            if (Session == null)
            {
                throw new ApiException("请先登录", SelvitiaBackend.CodeNotSignedIn);
            }
            return Session;
        }
    }

    /// <summary>
    /// A refusal: answered as an envelope with code != 0 and the message the client shows.
    /// </summary>
    public class ApiException(string message, int code = SelvitiaBackend.CodeFail) : Exception(message)
    {
        public int Code { get; } = code;
    }
}
