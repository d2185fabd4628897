// Stand-in for the backend that can't be had: the calls of the POS shell: the store notices (store.notice.lists,
// store.notice.read, store.notice.delete), the newest client version and its package (server.version.get.new,
// GET /api/upgrade/{file}), worker.logout, and the merchant sign-up by QR code (getCreateTenantQr, getRegisterTenant;
// opening the code's address, GET /api/tenant/{deviceId}, signs the device up with the seed's merchant and first store).
using System.Security.Cryptography;
using System.Text;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosShellHandlers
    {
        /// <summary>
        /// Registers the API names on <paramref name="backend"/> and maps the addresses a browser or the client's
        /// downloader opens (the upgrade package, the sign-up code).
        /// </summary>
        public static void Map(IEndpointRouteBuilder app, PosBackend backend)
        {
            var data = backend.Data;
            string BaseUrl() => app.ServiceProvider.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            backend.Register("store.notice.lists", NoticeList);
            backend.Register("store.notice.read", call => ChangeNotices(call, o => o.NoticeStatus = 1));
            backend.Register("store.notice.delete", call => ChangeNotices(call, o => o.DeleteFlag = 1));
            backend.Register("server.version.get.new", call => NewVersion(call, BaseUrl()));
            backend.Register("worker.logout", Logout);
            backend.RegisterExtend("getCreateTenantQr", body => CreateTenantQr(data, body, BaseUrl()));
            backend.RegisterExtend("getRegisterTenant", body => data.TenantSignUps.GetValueOrDefault(DeviceId(body)));
            app.MapGet("/api/upgrade/{file}", (string file) =>
            {
                var version = data.versions.FirstOrDefault(o => o.uploadFile == file);
                return version == null ? Results.NotFound() : Results.File(Package(version), "application/vnd.android.package-archive", file);
            });
            app.MapGet("/api/tenant/{deviceId}", (string deviceId) =>
            {
                if (!data.TenantSignUps.ContainsKey(deviceId))
                {
                    return Results.NotFound();
                }
                var store = data.stores.First(o => o.DeleteFlag == 0);
                data.TenantSignUps[deviceId] = new RegisterTenantVModel { tenantCode = data.tenant.id, storeNo = store.Code };
                return Results.Text($"注册成功：商户号 {data.tenant.id}，门店 {store.Code}（{store.Name}）", "text/plain; charset=utf-8");
            });
        }

        /// <summary>
        /// 门店消息列表：本门店未删除的消息，noticeStatus 为 0 只列未读、1 只列已读，其他全列，新的在前
        /// </summary>
        private static object NoticeList(PosCall call)
        {
            var status = call.Int("noticeStatus", -1);
            var storeId = call.StoreId;
            return new BasePagerResponseData<NoticeDetailInfo>
            {
                ListData = call.Data.notices
                    .Where(o => o.DeleteFlag == 0 && (string.IsNullOrEmpty(o.StoreId) || o.StoreId == storeId) && (status is not (0 or 1) || o.NoticeStatus == status))
                    .OrderByDescending(o => o.SendTime)
                    .Select(o => JObject.FromObject(o).ToObject<NoticeDetailInfo>())
                    .ToList(),
            };
        }

        /// <summary>
        /// 标记已读、删除：对本门店的 recipientIds 执行 <paramref name="change"/>，答复改了几条
        /// </summary>
        private static object ChangeNotices(PosCall call, Action<PosNotice> change)
        {
            var ids = (call.Body().GetValue("recipientIds", StringComparison.OrdinalIgnoreCase) as JArray)?.Select(o => o.ToString()).ToList() ?? [];
            var storeId = call.StoreId;
            var notices = call.Data.notices.Where(o => o.DeleteFlag == 0 && ids.Contains(o.RecipientId) && (string.IsNullOrEmpty(o.StoreId) || o.StoreId == storeId)).ToList();
            if (notices.Count == 0)
            {
                throw new PosApiException("消息不存在");
            }
            notices.ForEach(change);
            return notices.Count.ToString();
        }

        /// <summary>
        /// 最新版本：终端类型的最新版本比请求的 Version 新时 hasNew，带下载地址、长度与MD5
        /// </summary>
        private static object NewVersion(PosCall call, string baseUrl)
        {
            var latest = call.Data.versions.FirstOrDefault(o => o.terminalType == call.Str("TerminalType"));
            if (latest == null)
            {
                return new VersionObject { terminalType = call.Str("TerminalType"), versionNum = call.Str("Version") };
            }
            var package = Package(latest);
            var answer = JObject.FromObject(latest).ToObject<VersionObject>();
            answer.hasNew = Version.TryParse(latest.versionNum, out var newest) && Version.TryParse(call.Str("Version"), out var current) && newest > current;
            answer.url = $"{baseUrl}/api/upgrade/{latest.uploadFile}";
            answer.length = package.Length;
            answer.checkNum = Convert.ToHexStringLower(MD5.HashData(package));
            return answer;
        }

        /// <summary>
        /// The package of a version: the stand-in has no Android build, so its bytes are made from the version (64 KB).
        /// </summary>
        private static byte[] Package(VersionObject version)
        {
            var line = Encoding.UTF8.GetBytes($"{version.terminalType} {version.versionNum} {version.uploadFile}\n");
            return Enumerable.Repeat(line, 65536 / line.Length + 1).SelectMany(o => o).Take(65536).ToArray();
        }

        /// <summary>
        /// 收银员退出：记下退出的员工与登录日志
        /// </summary>
        private static object Logout(PosCall call)
        {
            var loginLogId = call.Str("LoginLogId");
            if (!call.Data.LoginLogs.Any(o => o.ServerId == loginLogId))
            {
                throw new PosApiException("登录记录不存在");
            }
            call.Data.LogoutLogs.Add(new PosUpload
            {
                ServerId = call.Data.NewId(),
                ClientId = loginLogId,
                StoreId = call.Terminal.storeId,
                PosNo = call.Terminal.posNo,
                Time = DateTime.Now,
                Body = call.Body(),
            });
            return null;
        }

        /// <summary>
        /// 商户注册二维码：记下设备待注册，答复二维码内容（打开它即完成注册的地址）
        /// </summary>
        private static object CreateTenantQr(PosData data, JObject body, string baseUrl)
        {
            var deviceId = DeviceId(body);
            if (string.IsNullOrEmpty(deviceId))
            {
                throw new PosApiException("设备号为空");
            }
            data.TenantSignUps.TryAdd(deviceId, null);
            return $"{baseUrl}/api/tenant/{Uri.EscapeDataString(deviceId)}";
        }

        private static string DeviceId(JObject body) => body.GetValue("DeviceId", StringComparison.OrdinalIgnoreCase)?.ToString();
    }
}
