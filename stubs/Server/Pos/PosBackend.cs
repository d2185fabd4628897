// Stand-in for the backend that can't be had: the POS API dispatcher. It reads the request as the POS client's
// BaseApi sends it (the signed RequestModel envelope on /api and /api/upload/zip, the raw object on /api/extend),
// checks the sign against the terminal the registration handed its keys to, runs the handler the name is
// registered under and answers the ApiResponse envelope the client reads.
using System.Globalization;
using System.Text;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn.Server.Pos.Handlers;

namespace StandIn.Server.Pos
{
    public class PosBackend
    {
        public const int CodeOk = 0;
        public const int CodeFail = 1;
        public const int CodeNotRegistered = 401;
        public const int CodeBadSign = 403;
        public const int CodeUnknownApi = 404;
        public const int CodeError = 500;

        private readonly Dictionary<string, Func<PosCall, object>> _handlers = new();
        private readonly Dictionary<string, (Func<JObject, object> Handler, bool IsNormalApi)> _extendHandlers = new();
        private readonly object _lock = new();

        /// <summary>
        /// The lock the handlers run under (for work on <see cref="Data"/> from outside a call).
        /// </summary>
        public object SyncRoot => _lock;

        /// <summary>
        /// Newtonsoft's defaults, as the client's BaseApi reads and writes.
        /// </summary>
        public JsonSerializerSettings JsonSettings { get; } = new();

        public PosData Data { get; }

        /// <summary>
        /// Where the server keeps what it writes (uploaded files under pos/files/).
        /// </summary>
        public string DataDir { get; }

        public string FilesDir => Path.Combine(DataDir, "pos", "files");

        private PosBackend(string dataDir, string seedFile)
        {
            DataDir = dataDir;
            Data = PosData.Load(seedFile, JsonSettings);
        }

        /// <summary>
        /// The backend with every handler registered.
        /// </summary>
        public static PosBackend Create(string dataDir, string seedFile)
        {
            var backend = new PosBackend(dataDir, seedFile);
            PosCommonHandlers.Register(backend);
            PosDownloadHandlers.Register(backend);
            PosUploadHandlers.Register(backend);
            PosTakeoutDepositHandlers.Register(backend);
            PosMemberHandlers.Register(backend);
            PosPriceTicketHandlers.Register(backend);
            PosSaleHandlers.Register(backend);
            PosSettingHandlers.Register(backend);
            PosReportHandlers.Register(backend);
            PosCheckoutHandlers.Register(backend);
            return backend;
        }

        /// <summary>
        /// Registers the handler of one API name of /api. Its result becomes the envelope's Data.
        /// </summary>
        public void Register(string name, Func<PosCall, object> handler) => _handlers[name] = handler;

        /// <summary>
        /// Registers the handler of one ServiceType of /api/extend. With <paramref name="isNormalApi"/> its result becomes the
        /// envelope's Data, else it is the whole answer (the client's Post isNormalApi=false).
        /// </summary>
        public void RegisterExtend(string serviceType, Func<JObject, object> handler, bool isNormalApi = true) => _extendHandlers[serviceType] = (handler, isNormalApi);

        /// <summary>
        /// Answers one POST /api: the RequestModel envelope as JSON body.
        /// </summary>
        public async Task HandleAsync(HttpContext http)
        {
            await AnswerAsync(http, async () =>
            {
                using var reader = new StreamReader(http.Request.Body, Encoding.UTF8);
                var request = JsonConvert.DeserializeObject<RequestModel>(await reader.ReadToEndAsync(), JsonSettings);
                return Dispatch(http, request, null);
            });
        }

        /// <summary>
        /// Answers one POST /api/upload/zip: the RequestModel envelope as form fields beside the file (file1).
        /// </summary>
        public async Task HandleUploadAsync(HttpContext http)
        {
            await AnswerAsync(http, async () =>
            {
                if (!http.Request.HasFormContentType)
                {
                    throw new PosApiException("请求格式错误");
                }
                var form = await http.Request.ReadFormAsync();
                var request = new RequestModel
                {
                    app_key = form["app_key"],
                    data = form.ContainsKey("data") ? form["data"].ToString() : null,
                    format = form["format"],
                    name = form["name"],
                    sign = form["sign"],
                    timestamp = DateTime.TryParse(form["timestamp"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var timestamp) ? timestamp : DateTime.MinValue,
                    version = form["version"],
                };
                return Dispatch(http, request, form.Files);
            });
        }

        /// <summary>
        /// Answers one POST /api/extend: the raw object, its ServiceType naming the call (registextend, ruok).
        /// </summary>
        public async Task HandleExtendAsync(HttpContext http)
        {
            using var reader = new StreamReader(http.Request.Body, Encoding.UTF8);
            var body = await reader.ReadToEndAsync();
            object answer;
            try
            {
                var request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                var serviceType = request.GetValue("ServiceType", StringComparison.OrdinalIgnoreCase)?.ToString();
                if (string.IsNullOrEmpty(serviceType) || !_extendHandlers.TryGetValue(serviceType, out var entry))
                {
                    throw new PosApiException($"接口不存在：{serviceType}", CodeUnknownApi);
                }
                object result;
                lock (_lock)
                {
                    result = entry.Handler(request);
                }
                answer = entry.IsNormalApi ? new ApiResponse<object> { Code = CodeOk, Msg = "成功", Data = result } : result;
            }
            catch (PosApiException ex)
            {
                answer = new ApiResponse<object> { Code = ex.Code, Msg = ex.Message };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[pos] {ex}");
                answer = new ApiResponse<object> { Code = CodeError, Msg = ex.Message };
            }
            await WriteAsync(http, answer);
        }

        private async Task AnswerAsync(HttpContext http, Func<Task<object>> run)
        {
            ApiResponse<object> response;
            try
            {
                response = new ApiResponse<object> { Code = CodeOk, Msg = "成功", Data = await run() };
            }
            catch (PosApiException ex)
            {
                response = new ApiResponse<object> { Code = ex.Code, Msg = ex.Message };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[pos] {ex}");
                response = new ApiResponse<object> { Code = CodeError, Msg = ex.Message };
            }
            await WriteAsync(http, response);
        }

        private Task WriteAsync(HttpContext http, object answer)
        {
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(JsonConvert.SerializeObject(answer, JsonSettings), Encoding.UTF8);
        }

        private object Dispatch(HttpContext http, RequestModel request, IFormFileCollection files)
        {
            if (request == null || string.IsNullOrEmpty(request.name))
            {
                throw new PosApiException("缺少接口名称");
            }
            if (!_handlers.TryGetValue(request.name, out var handler))
            {
                throw new PosApiException($"接口不存在：{request.name}", CodeUnknownApi);
            }
            lock (_lock)
            {
                var call = new PosCall
                {
                    Request = request,
                    Terminal = CheckSign(request),
                    DataJson = request.data ?? string.Empty,
                    Headers = http.Request.Headers,
                    Files = files,
                    Data = Data,
                    Backend = this,
                };
                return handler(call);
            }
        }

        /// <summary>
        /// Rebuilds the client's sign (BaseApi.BuildRequest): MD5(AppSecret + key1value1key2value2... + AppSecret) over the
        /// sorted keys app_key, data (when not null), format, name, timestamp (yyyy-MM-dd HH:mm:ss) and version, with the
        /// AppSecret of the terminal the app_key belongs to.
        /// </summary>
        private PosTerminal CheckSign(RequestModel request)
        {
            var terminal = string.IsNullOrEmpty(request.app_key) ? null : Data.terminals.FirstOrDefault(o => o.appKey == request.app_key);
            if (terminal == null)
            {
                throw new PosApiException("终端未注册，请先注册", CodeNotRegistered);
            }
            var sb = new SortedDictionary<string, string>();
            sb.Add("app_key", request.app_key);
            if (request.data != null)
                sb.Add("data", request.data);
            sb.Add("format", request.format);
            sb.Add("name", request.name);
            sb.Add("timestamp", request.timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Add("version", request.version);
            var sb2 = new StringBuilder();
            foreach (var key in sb.Keys)
                sb2.Append(key).Append(sb[key]);
            var sign = SecurityUtil.ToMD5(terminal.appSecret + sb2 + terminal.appSecret);
            if (!string.Equals(sign, request.sign, StringComparison.OrdinalIgnoreCase))
            {
                throw new PosApiException("签名错误", CodeBadSign);
            }
            return terminal;
        }
    }
}
