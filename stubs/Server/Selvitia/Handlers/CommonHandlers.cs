// Stand-in for the backend that can't be had: the SELVITIA session calls (worker.login, worker.newpwd,
// get.new.version, file.upload) and product.setting.
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace StandIn.Server.Selvitia.Handlers
{
    public static class CommonHandlers
    {
        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("worker.login", Login);
            backend.Register("worker.newpwd", NewPwd);
            backend.Register("get.new.version", NewVersion);
            backend.Register("file.upload", FileUpload);
            backend.Register("product.setting", call => call.Data.productSetting);
        }

        /// <summary>
        /// 登录：商家、工号与密码都对时开一个会话（AppKey/AppSecret），其后的请求用它签名
        /// </summary>
        private static object Login(ApiCall call)
        {
            var req = call.Body<LoginVModel>();
            var data = call.Data;
            if (string.IsNullOrEmpty(req.tenantId) || req.tenantId != data.tenant.id)
            {
                throw new ApiException("商家不存在");
            }
            var worker = data.workers.FirstOrDefault(o => o.deleteFlag == 0 && o.no == req.userName);
            if (worker == null || worker.passwd != req.password)
            {
                throw new ApiException("用户名或密码错误");
            }
            if (worker.status != 1)
            {
                throw new ApiException("该账号已停用");
            }
            var store = data.Store(worker.storeId) ?? throw new ApiException("员工未设置所属门店");
            var isHeadStore = store.upOrg == 0;
            var session = call.Backend.NewSession(data.tenant.id, worker.id, store.id, isHeadStore);
            worker.lastTime = DateTime.Now;

            return new LoginUserVModel
            {
                TenantId = data.tenant.id,
                TenantName = data.tenant.name,
                AppKey = session.AppKey,
                AppSecret = session.AppSecret,
                Worker = worker.ToVModel(),
                BelongStore = store,
                OprStore = store,
                IsHeadStore = isHeadStore,
                OSSAccessDomain = call.BaseUrl + SelvitiaEndpoints.FilesPath,
                ViewPriceAuth = worker.viewPriceAuth ?? string.Empty,
                EditPriceAuth = worker.editPriceAuth ?? string.Empty,
            };
        }

        /// <summary>
        /// 修改当前登录员工的密码
        /// </summary>
        private static object NewPwd(ApiCall call)
        {
            var session = call.NeedSession();
            var body = call.Body();
            var oldPwd = (string)body["oldPwd"];
            var newPwd = (string)body["newPwd"];
            var worker = call.Data.Worker(session.WorkerId) ?? throw new ApiException("员工不存在");
            if (worker.passwd != oldPwd)
            {
                throw new ApiException("原密码错误");
            }
            if (string.IsNullOrEmpty(newPwd))
            {
                throw new ApiException("新密码不能为空");
            }
            worker.passwd = newPwd;
            worker.modifyUser = worker.no;
            worker.modifyDate = DateTime.Now;
            return null;
        }

        /// <summary>
        /// 版本检查：与服务端配置的最新版本比较
        /// </summary>
        private static object NewVersion(ApiCall call)
        {
            var current = (string)call.Body()["appVersion"];
            if (string.IsNullOrEmpty(current))
            {
                current = call.Request.version;
            }
            var latest = call.Data.appVersion;
            var hasNew = Version.TryParse(latest.versionNum, out var latestVersion)
                && Version.TryParse(current, out var currentVersion)
                && latestVersion > currentVersion;
            return new NewVersionVModel
            {
                // 0: 有新版本, 1: 没有
                hasNew = hasNew ? 0 : 1,
                currentVersionNum = current,
                newVersionNum = hasNew ? latest.versionNum : current,
                forceUpload = hasNew ? latest.forceUpload : 0,
                uploadLog = hasNew ? latest.uploadLog : string.Empty,
                // A download address on this server is answered under the address the client reached it by.
                downloadUrl = !hasNew ? string.Empty : latest.downloadUrl?.StartsWith('/') == true ? call.BaseUrl + latest.downloadUrl : latest.downloadUrl,
            };
        }

        /// <summary>
        /// 文件上传：存到数据目录的 files/{类型}/{日期}/ 下，返回可下载的地址
        /// </summary>
        private static object FileUpload(ApiCall call)
        {
            var body = call.Body();
            var fileType = body["fileType"]?.ToObject<FileType>() ?? FileType.Normal;
            if (call.Files == null || call.Files.Count == 0)
            {
                throw new ApiException("请选择要上传的文件");
            }
            var folder = Path.Combine(fileType.ToString().ToLowerInvariant(), DateTime.Now.ToString("yyyyMMdd"));
            Directory.CreateDirectory(Path.Combine(call.Backend.FilesDir, folder));
            var result = new List<UploadResultVModel>();
            foreach (var file in call.Files)
            {
                var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                using (var stream = File.Create(Path.Combine(call.Backend.FilesDir, folder, name)))
                {
                    file.CopyTo(stream);
                }
                result.Add(new UploadResultVModel
                {
                    FilePath = $"{call.BaseUrl}{SelvitiaEndpoints.FilesPath}/{folder.Replace(Path.DirectorySeparatorChar, '/')}/{name}",
                });
            }
            return result;
        }
    }
}
