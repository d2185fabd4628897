// Stand-in for the backend that can't be had: the SELVITIA API dispatcher. It reads the multipart request the
// client's BaseApi sends, checks the sign against the session the login handed out, runs the handler the
// request's name is registered under and answers the ResponseData envelope.
using System.Collections.Concurrent;
using System.Text;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Json;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using StandIn.Server.Selvitia.Handlers;

namespace StandIn.Server.Selvitia
{
    public class SelvitiaBackend
    {
        public const int CodeOk = 0;
        public const int CodeFail = 1;
        public const int CodeNotSignedIn = 401;
        public const int CodeBadSign = 403;
        public const int CodeUnknownApi = 404;
        public const int CodeError = 500;

        /// <summary>
        /// Names the client may call before login, without app_key and sign.
        /// </summary>
        private static readonly HashSet<string> UnsignedNames = ["worker.login", "get.new.version"];

        private readonly Dictionary<string, Func<ApiCall, object>> _handlers = new();
        private readonly ConcurrentDictionary<string, SelvitiaSession> _sessions = new();
        private readonly object _lock = new();

        /// <summary>
        /// The client's JSON settings (004 DefaultJsonSetting), for reading requests and writing answers alike.
        /// </summary>
        public JsonSerializerSettings JsonSettings { get; }

        public SelvitiaData Data { get; }

        /// <summary>
        /// Where the server keeps what it writes (uploaded files under files/).
        /// </summary>
        public string DataDir { get; }

        public string FilesDir => Path.Combine(DataDir, "selvitia", "files");

        private SelvitiaBackend(string dataDir, string seedFile)
        {
            JsonSettings = new JsonSerializerSettings();
            DefaultJsonSetting.SetDefaultSetting(JsonSettings);
            DataDir = dataDir;
            Data = SelvitiaData.Load(seedFile, JsonSettings);
        }

        /// <summary>
        /// The backend with every handler registered.
        /// </summary>
        public static SelvitiaBackend Create(string dataDir, string seedFile)
        {
            var backend = new SelvitiaBackend(dataDir, seedFile);
            CommonHandlers.Register(backend);
            BaseDataHandlers.Register(backend);
            WholesaleHandlers.Register(backend);
            PurchaseHandlers.Register(backend);
            MemberHandlers.Register(backend);
            OnlinePayHandlers.Register(backend);
            InventoryHandlers.Register(backend);
            return backend;
        }

        /// <summary>
        /// Registers the handler of one API name. Its result becomes the envelope's data.
        /// </summary>
        public void Register(string name, Func<ApiCall, object> handler) => _handlers[name] = handler;

        /// <summary>
        /// Keeps a new session (login) and hands out its AppKey/AppSecret.
        /// </summary>
        public SelvitiaSession NewSession(string tenantId, long workerId, long storeId, bool isHeadStore)
        {
            var session = new SelvitiaSession
            {
                AppKey = Guid.NewGuid().ToString("N"),
                AppSecret = Guid.NewGuid().ToString("N"),
                TenantId = tenantId,
                WorkerId = workerId,
                BelongStoreId = storeId,
                OprStoreId = storeId,
                IsHeadStore = isHeadStore,
            };
            _sessions[session.AppKey] = session;
            return session;
        }

        /// <summary>
        /// Answers one POST /app/api.
        /// </summary>
        public async Task HandleAsync(HttpContext http)
        {
            ResponseData<object> response;
            try
            {
                response = await AnswerAsync(http);
            }
            catch (ApiException ex)
            {
                response = new ResponseData<object> { code = ex.Code, message = ex.Message };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[selvitia] {ex}");
                response = new ResponseData<object> { code = CodeError, message = ex.Message };
            }
            http.Response.ContentType = "application/json; charset=utf-8";
            await http.Response.WriteAsync(JsonConvert.SerializeObject(response, JsonSettings), Encoding.UTF8);
        }

        private async Task<ResponseData<object>> AnswerAsync(HttpContext http)
        {
            if (!http.Request.HasFormContentType)
            {
                throw new ApiException("请求格式错误");
            }
            var form = await http.Request.ReadFormAsync();
            var model = form["model"].ToString();
            if (string.IsNullOrEmpty(model))
            {
                throw new ApiException("缺少请求参数model");
            }
            var request = JsonConvert.DeserializeObject<RequestData>(model, JsonSettings);
            if (request == null || string.IsNullOrEmpty(request.name))
            {
                throw new ApiException("缺少接口名称");
            }
            if (!_handlers.TryGetValue(request.name, out var handler))
            {
                throw new ApiException($"接口不存在：{request.name}", CodeUnknownApi);
            }

            var session = CheckSign(request);

            var dataJson = request.data ?? string.Empty;
            if (http.Request.Headers["compress"].ToString() == "1" && dataJson.Length > 0)
            {
                dataJson = CompressUtil.UnCompressString(dataJson);
            }

            var call = new ApiCall
            {
                Request = request,
                Session = session,
                DataJson = dataJson,
                Files = form.Files,
                BaseUrl = $"{http.Request.Scheme}://{http.Request.Host}",
                Data = Data,
                Backend = this,
            };
            object result;
            lock (_lock)
            {
                result = handler(call);
            }
            return new ResponseData<object> { code = CodeOk, message = "成功", data = result, compress = false };
        }

        /// <summary>
        /// Rebuilds the client's sign: MD5(AppSecret + key1value1key2value2... + AppSecret) over RequestData.GetSortedDic().
        /// Login (and the version check when made before login) goes unsigned; every other call must carry a known app_key and its sign.
        /// </summary>
        private SelvitiaSession CheckSign(RequestData request)
        {
            if (request.name == "worker.login" || (string.IsNullOrEmpty(request.app_key) && UnsignedNames.Contains(request.name)))
            {
                return null;
            }
            if (string.IsNullOrEmpty(request.app_key) || !_sessions.TryGetValue(request.app_key, out var session))
            {
                throw new ApiException("登录已失效，请重新登录", CodeNotSignedIn);
            }
            var joined = new StringBuilder();
            foreach (var item in request.GetSortedDic())
            {
                joined.Append(item.Key).Append(item.Value);
            }
            var sign = SecurityUtil.ToMD5(session.AppSecret + joined + session.AppSecret);
            if (!string.Equals(sign, request.sign, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiException("签名错误", CodeBadSign);
            }
            return session;
        }
    }
}
