// Stand-in for the backend that can't be had: what the POS background jobs upload (sales orders, deposit
// orders, shift tickets, operation logs, error reports) and the zip upload. Each is kept in memory by the
// client's id, so an upload sent again keeps the server id it got the first time.
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosUploadHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.Register("upload.business.order", UploadOrder);
            backend.Register("upload.business.deposit", UploadDeposit);
            backend.Register("upload.shift.ticket", UploadShiftTicket);
            backend.Register("posoperate.log.upload", UploadOperateLog);
            backend.Register("pos.err.upload", UploadError);
            backend.Register("upload.zip.file", UploadZipFile);
        }

        /// <summary>
        /// Keeps <paramref name="body"/> under <paramref name="clientId"/>; one already kept keeps its server id.
        /// </summary>
        private static PosUpload Keep(PosCall call, Dictionary<string, PosUpload> uploads, string clientId, JToken body)
        {
            if (!uploads.TryGetValue(clientId, out var upload))
            {
                upload = new PosUpload { ServerId = call.Data.NewId(), ClientId = clientId };
                uploads[clientId] = upload;
            }
            upload.StoreId = call.Terminal.storeId;
            upload.PosNo = call.Terminal.posNo;
            upload.Time = DateTime.Now;
            upload.Body = body;
            return upload;
        }

        /// <summary>
        /// 上传销售订单：Status "0" 成功（带服务端单号），"1" 失败
        /// </summary>
        private static object UploadOrder(PosCall call)
        {
            var body = call.Body();
            var clientId = call.Str("clientId");
            if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(call.Str("tradeNo")))
            {
                return new UploadOrderResponse { Status = "1", Msg = "订单编号或交易号为空" };
            }
            var upload = Keep(call, call.Data.Orders, clientId, body);
            return new UploadOrderResponse { Status = "0", Msg = "上传成功", ServerId = upload.ServerId };
        }

        /// <summary>
        /// 上传寄存单：status "1" 成功，"0" 失败
        /// </summary>
        private static object UploadDeposit(PosCall call)
        {
            var bakId = call.Str("BakId");
            if (string.IsNullOrEmpty(bakId))
            {
                return new Dictionary<string, string> { ["status"] = "0", ["msg"] = "寄存单编号为空" };
            }
            var upload = Keep(call, call.Data.DepositOrders, bakId, call.Body());
            return new Dictionary<string, string> { ["status"] = "1", ["msg"] = "上传成功", ["serverId"] = upload.ServerId };
        }

        /// <summary>
        /// 上传交班单：Status "0" 成功（带服务端单号），"1" 失败
        /// </summary>
        private static object UploadShiftTicket(PosCall call)
        {
            var id = call.Str("id");
            if (string.IsNullOrEmpty(id))
            {
                return new UploadResponse { Status = "1", Msg = "交班单编号为空" };
            }
            var upload = Keep(call, call.Data.ShiftTickets, id, call.Body());
            return new UploadResponse { Status = "0", Msg = "上传成功", ServerId = upload.ServerId };
        }

        /// <summary>
        /// 上传操作日志 {logList}：Status 1，IdMap 为各条日志的 客户端编号 → 服务端编号
        /// </summary>
        private static object UploadOperateLog(PosCall call)
        {
            var logs = call.Body().GetValue("logList", StringComparison.OrdinalIgnoreCase) as JArray ?? [];
            var idMap = new Dictionary<string, string>();
            foreach (var log in logs.OfType<JObject>())
            {
                var id = log.GetValue("Id", StringComparison.OrdinalIgnoreCase)?.ToString();
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                idMap[id] = Keep(call, call.Data.OperateLogs, id, log).ServerId;
            }
            return new UploadPosOperateLogResponse { Status = 1, IdMap = JsonConvert.SerializeObject(idMap) };
        }

        /// <summary>
        /// 上传POS出错信息
        /// </summary>
        private static object UploadError(PosCall call)
        {
            call.Data.ErrorReports.Add(new PosUpload
            {
                ServerId = call.Data.NewId(),
                StoreId = call.Terminal.storeId,
                PosNo = call.Terminal.posNo,
                Time = DateTime.Now,
                Body = call.Body(),
            });
            return null;
        }

        /// <summary>
        /// 上传压缩包（/api/upload/zip 的 file1）：存到数据目录下
        /// </summary>
        private static object UploadZipFile(PosCall call)
        {
            var file = call.Files?.GetFile("file1") ?? throw new PosApiException("没有上传文件");
            var serverId = call.Data.NewId();
            Directory.CreateDirectory(call.Backend.FilesDir);
            var path = Path.Combine(call.Backend.FilesDir, serverId + Path.GetExtension(file.FileName));
            using (var stream = File.Create(path))
            {
                file.CopyTo(stream);
            }
            call.Data.Files.Add(new PosUpload
            {
                ServerId = serverId,
                ClientId = file.FileName,
                StoreId = call.Terminal.storeId,
                PosNo = call.Terminal.posNo,
                Time = DateTime.Now,
                Body = call.Body(),
            });
            return new UploadFileResponse();
        }
    }
}
