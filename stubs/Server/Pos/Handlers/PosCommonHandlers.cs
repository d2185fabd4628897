// Stand-in for the backend that can't be had: the POS terminal and session calls (registextend, ruok,
// worker.login, pos.status.check, store.config) and member.query.
using System.Security.Cryptography;
using System.Text;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosCommonHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.RegisterExtend("registextend", body => RegisterTerminal(backend.Data, body));
            backend.RegisterExtend("ruok", body => Ruok(), false);
            backend.Register("worker.login", Login);
            backend.Register("pos.status.check", CheckPosStatus);
            backend.Register("store.config", StoreConfig);
            backend.Register("member.query", MemberQuery);
        }

        /// <summary>
        /// 终端注册：商家与门店编码都对时，把设备绑到门店的一台收银机（已绑定的沿用，否则取空闲的，再否则新开一台），
        /// 答复客户端保存的授权信息（收银机号、AppKey/AppSecret、门店）
        /// </summary>
        private static object RegisterTerminal(PosData data, JObject body)
        {
            string Get(string name) => body.GetValue(name, StringComparison.OrdinalIgnoreCase)?.ToString();
            var tenantId = Get("TenantId");
            var storeCode = Get("StoreCode");
            var deviceSn = Get("DeviceSn");
            if (string.IsNullOrEmpty(tenantId) || tenantId != data.tenant.id)
            {
                throw new PosApiException($"商家不存在：{tenantId}");
            }
            var store = data.stores.FirstOrDefault(o => o.DeleteFlag == 0 && o.Code == storeCode) ?? throw new PosApiException($"门店不存在：{storeCode}");
            if (string.IsNullOrEmpty(deviceSn))
            {
                throw new PosApiException("设备序列号为空");
            }
            var terminal = data.terminals.FirstOrDefault(o => o.storeId == store.Id && o.deviceSn == deviceSn)
                ?? data.terminals.FirstOrDefault(o => o.storeId == store.Id && o.status == 1 && string.IsNullOrEmpty(o.deviceSn));
            if (terminal == null)
            {
                var lastNo = data.terminals.Where(o => o.storeId == store.Id).Select(o => int.TryParse(o.posNo, out var no) ? no : 0).DefaultIfEmpty(0).Max();
                terminal = new PosTerminal { id = data.NewId(), storeId = store.Id, posNo = (lastNo + 1).ToString("D2") };
                data.terminals.Add(terminal);
            }
            terminal.deviceSn = deviceSn;
            terminal.deviceName = Get("DeviceName");
            terminal.terminalType = Get("TerminalType");
            terminal.version = Get("Version");
            terminal.registerTime = DateTime.Now;
            if (string.IsNullOrEmpty(terminal.appKey))
            {
                terminal.appKey = Guid.NewGuid().ToString("N");
                terminal.appSecret = Guid.NewGuid().ToString("N");
            }
            return new Authc
            {
                Id = terminal.id,
                AppKey = terminal.appKey,
                AppSecret = terminal.appSecret,
                PosNo = terminal.posNo,
                StoreId = store.Id,
                StoreName = store.Name,
                StoreNo = store.Code,
                TenantId = data.tenant.id,
            };
        }

        /// <summary>
        /// 活动检查：服务可用，并带回服务器时间（客户端据此判断本机时间是否正确）
        /// </summary>
        private static object Ruok()
        {
            return new Dictionary<string, object>
            {
                ["code"] = 0,
                ["message"] = "当前服务器时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
        }

        /// <summary>
        /// 收银员登录：请求体 {WorkerNo, Password}；工号与密码都对、且员工属于本收银机的门店时，记一条登录日志并答复员工
        /// </summary>
        private static object Login(PosCall call)
        {
            var data = call.Data;
            var workerNo = call.Str("WorkerNo");
            var worker = data.workers.FirstOrDefault(o => o.DeleteFlag == 0 && o.No == workerNo);
            if (worker == null || worker.Password != call.Str("Password"))
            {
                throw new PosApiException("工号或密码错误");
            }
            if (!string.IsNullOrEmpty(worker.StoreId) && worker.StoreId != call.Terminal.storeId)
            {
                throw new PosApiException("该员工不属于本门店");
            }
            var log = new PosUpload
            {
                ServerId = data.NewId(),
                ClientId = worker.Id,
                StoreId = call.Terminal.storeId,
                PosNo = call.Terminal.posNo,
                Time = DateTime.Now,
            };
            data.LoginLogs.Add(log);
            var result = worker.ToWorker();
            result.LoginLogId = log.ServerId;
            return result;
        }

        /// <summary>
        /// 终端状态检查：该门店的这台收银机是否在用
        /// </summary>
        private static object CheckPosStatus(PosCall call)
        {
            var storeId = call.StoreId;
            var posNo = call.Str("PosNo");
            return call.Data.terminals.Any(o => o.storeId == storeId && o.posNo == posNo && o.status == 1);
        }

        /// <summary>
        /// 门店配置：配置JSON以DES加密答复 {Salt, Data}，密钥为 Salt + 门店编号（客户端用 SecurityUtil.DesDecrypt 解开）
        /// </summary>
        private static object StoreConfig(PosCall call)
        {
            var storeId = call.StoreId;
            var store = call.Data.Store(storeId) ?? throw new PosApiException("门店不存在");
            if (!call.Data.storeConfigs.TryGetValue(store.Id, out var config))
            {
                config = new StoreConfigResponse { EnabledColorSize = "0" };
            }
            var salt = RandomNumberGenerator.GetString("0123456789abcdefghijklmnopqrstuvwxyz", 4);
            return new Dictionary<string, string>
            {
                ["Salt"] = salt,
                ["Data"] = DesEncrypt(salt + store.Id, JsonConvert.SerializeObject(config, call.Backend.JsonSettings)),
            };
        }

        /// <summary>
        /// DES加密，与客户端 SecurityUtil.DesDecrypt 相配：CBC，密钥取前8位，向量与密钥相同，密文Base64
        /// </summary>
        private static string DesEncrypt(string key, string data)
        {
            using var des = DES.Create();
            var keyBytes = Encoding.UTF8.GetBytes(key.PadRight(8).Substring(0, 8));
            des.Key = keyBytes;
            des.IV = keyBytes;
            using var encryptor = des.CreateEncryptor();
            var bytes = Encoding.UTF8.GetBytes(data);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }

        /// <summary>
        /// 会员查询：property 为 mebId（会员编号）、mobile（手机号）或 cardNo（卡号、卡面号或会员号），keyword 为其值
        /// </summary>
        private static object MemberQuery(PosCall call)
        {
            var property = call.Str("property");
            var keyword = call.Str("keyword");
            Func<Member, bool> match = property switch
            {
                "mebId" => o => o.Id == keyword,
                "mobile" => o => o.Mobile == keyword,
                _ => o => o.No == keyword || (o.CardList?.Any(c => c.CardNo == keyword || c.CardFaceNo == keyword) ?? false),
            };
            return call.Data.members.FirstOrDefault(o => !string.IsNullOrEmpty(keyword) && match(o)) ?? throw new PosApiException("会员不存在");
        }
    }
}
