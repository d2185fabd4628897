/*
 * Wraps the cashier terminal's calls to the server platform. Each method builds an anonymous
 * request object and hands it, with a service name, to the inherited Post, PostFile or Get.
 * Requests are usually filled from the shared BusinessConsts state (store, POS number, logged-in
 * worker) and from device identity supplied by AndroidHelper. Registration and the tenant lookups
 * use device identity alone. Several later calls dereference BusinessConsts.Worker directly, so
 * they rely on login having filled that state first. IsAvailable doubles as a clock check that
 * writes BusinessConsts.IsSysTimeRight, GetStoreConfig decrypts its reply before deserializing,
 * and BugReport turns an exception into a tagged text block and uploads it.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    public class CommonApi : BaseApi
    {
        /// <summary>
        /// 终端信息注册
        /// </summary>
        /// <returns></returns>
        public Task<RegiserResponse> Register(string tenantId, string storeCode, string terminalType, string version)
        {
            // The one serial number fills DeviceSn, DeviceId and TerminalNo, so the server sees a
            // single identifier in all three fields. The tenant queries and IsAvailable also pass
            // true as the third argument to Post.
            string deviceSn = AndroidHelper.GetDeviceSn();
            var data = new
            {
                ServiceType = "registextend",
                Version = version, //版本信息一定要上传，对比服务器终端版本判断是否要强制升级
                Client = "estore",
                TerminalType = terminalType,
                DeviceName = AndroidHelper.GetDeviceName(),
                DeviceSn = deviceSn,
                DeviceId = deviceSn,
                TerminalNo = deviceSn,
                TenantId = tenantId,
                StoreCode = storeCode
            };

            return Post<RegiserResponse>("registextend", data, true);
        }

        /// <summary>
        /// 收银员登录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Task<Tuple<int, string, Worker>> Login(object data)
        {
            // Unlike the Post calls, PostReturnCode gives the caller an int and a string alongside
            // the Worker, not the Worker alone.
            return PostReturnCode<Worker>("worker.login", data);
        }

        public async Task ServerLogout()
        {
            try
            {
                string deviceId = AndroidHelper.GetDeviceId();
                // BusinessConsts.Worker is dereferenced here. With no worker logged in, the
                // NullReferenceException is raised inside the try and ends in the log just like a
                // failed request.
                var data = new
                {
                    StoreId = BusinessConsts.StoreId,
                    PosNo = BusinessConsts.PosNo,
                    WorkerNo = BusinessConsts.Worker.No,
                    LoginLogId = BusinessConsts.Worker.LoginLogId,
                    OperateStatus = 0,
                    Kind = 0
                };
                await Post<RegiserResponse>("worker.logout", data);
            }
            catch (Exception e)
            {
                // A failed or refused request is logged here, so the cashier still gets back to the
                // login page.
                LogUtil.Error(e, "收银员退出异常");
            }
        }

        public Task<bool> CheckPosStatus(object data)
        {
            return Post<bool>("pos.status.check", data);
        }

        /// <summary>
        /// 获取收银端注册校验信息，成功返回二维码URL
        /// </summary>
        /// <returns></returns>
        public Task<string> GetCreateTenantQrCode()
        {
            // GetDeviceId fills DeviceSn, DeviceId and TenantId, while TerminalNo takes
            // GetDeviceSn. ServiceType is both a payload field and the service name passed to
            // Post, so the two cannot drift apart.
            var deviceId = AndroidHelper.GetDeviceId();
            var data = new
            {
                ServiceType = "getCreateTenantQr",
                TerminalType = "android_pos",
                TerminalNo = AndroidHelper.GetDeviceSn(),
                Version = AppInfo.VersionString,
                Client = "estore",
                DeviceName = AndroidHelper.GetDeviceName(),
                DeviceSn = deviceId,
                DeviceId = deviceId,
                TenantId = deviceId,
            };
            return Post<string>(data.ServiceType, data, true);
        }

        public Task<RegisterTenantVModel> GetRegisterTenant()
        {
            // The payload matches GetCreateTenantQrCode except for ServiceType, which again
            // doubles as the service name.
            var deviceId = AndroidHelper.GetDeviceId();
            var data = new
            {
                ServiceType = "getRegisterTenant",
                TerminalType = "android_pos",
                TerminalNo = AndroidHelper.GetDeviceSn(),
                Version = AppInfo.VersionString,
                Client = "estore",
                DeviceName = AndroidHelper.GetDeviceName(),
                DeviceSn = deviceId,
                DeviceId = deviceId,
                TenantId = deviceId,
            };
            return Post<RegisterTenantVModel>(data.ServiceType, data, true);
        }

        public Task<UploadResponse> UploadShiftTicket(object data)
        {
            return Post<UploadResponse>("upload.shift.ticket", data);
        }

        public Task<UploadOrderResponse> UploadOrder(object data)
        {
            return Post<UploadOrderResponse>("upload.business.order", data);
        }

        public Task<UploadPosOperateLogResponse> UploadPosOperateLog(object data)
        {
            return Post<UploadPosOperateLogResponse>("posoperate.log.upload", data);
        }

        public Task<string> UploadLogs(string data, string fileName)
        {
            // The raw log text travels in LogData with the store number, POS number and the
            // caller's file name. This is the only call here that passes explicit extra arguments
            // after the flag to Post.
            var request = new
            {
                PosNo = BusinessConsts.PosNo,
                LogData = data,
                StoreNo = BusinessConsts.StoreNo,
                FileName = fileName
            };
            return Post<string>("android.logData.upload", request, false, true, 120);
        }

        public Task<UploadFileResponse> UploadZipFile(string fileName)
        {
            // Worker may be null here: WorkerNo falls back to an empty string, so a zip can be
            // uploaded before any cashier logs in. PosId carries the PosNo value.
            var request = new
            {
                StoreId = BusinessConsts.StoreId,
                PosId = BusinessConsts.PosNo,
                WorkerNo = BusinessConsts.Worker?.No ?? string.Empty,
            };
            return PostFile<UploadFileResponse>("upload.zip.file", request, fileName, true);
        }

        public Task<Worker> UpdatePassword(string oldPwd, string newPwd)
        {
            // Requires a logged-in worker. The Worker field holds the worker's number, not an
            // object.
            var data = new
            {
                StoreId = BusinessConsts.StoreId,
                Worker = BusinessConsts.Worker.No,
                OldPwd = oldPwd,
                NewPwd = newPwd
            };
            return Post<Worker>("worker.newpwd", data);
        }

        public Task<AutoHotSellingResponse> GetAutoHotSellingProducts(string startTime, string endTime)
        {
            // Only the first page of up to 30 products is requested, so this method never returns
            // a ranking longer than 30 entries.
            var request = new
            {
                StoreId = BusinessConsts.StoreId,
                PageNumber = 1,
                PageSize = 30,
                StartDate = startTime,
                EndDate = endTime,
            };
            return Post<AutoHotSellingResponse>("assistant.product.saleamount.sort", request);
        }

        public async Task<bool> IsAvailable()
        {
            // An offline device returns false at once without any request. The ruok call runs only
            // when a connection is reported.
            bool result = NetworkUtils.IsConnectedToInternet();
            try
            {
                if (result)
                {
                    var data = new
                    {
                        ServiceType = "ruok",
                        Client = "estore",
                        DeviceName = AndroidHelper.GetDeviceName(),
                        BuildVersion = AppInfo.BuildString.ToLong(),
                        SoftVersion = AppInfo.VersionString,
                        DeviceId = AndroidHelper.GetDeviceSn()
                    };
                    // If the reply lacks a code or message key, a KeyNotFoundException is thrown,
                    // and the catch turns it into false.
                    var dic = await Post<Dictionary<string, object>>("ruok", data, true, false);
                    // When code is not 0, the clock check is skipped and IsSysTimeRight keeps its
                    // earlier value. The method still reports true, because the request itself
                    // completed.
                    if (dic["code"].ToStr() == "0")
                    {
                        var serverTime = dic["message"].ToString();
                        // The fixed prefix is stripped and the rest is parsed as a time.
                        // DateTime.MinValue is the fallback that marks a parse failure, which
                        // leads to the raw message being logged instead.
                        var dt = TryConvertUtil.ToDateTime(serverTime.Replace("当前服务器时间:", ""), DateTime.MinValue);
                        if (dt != DateTime.MinValue) //判断服务器时间和本地时间是否相差时间过大
                        {
                            // Example: a server time of 10:00 and a local time of 10:45 differ by
                            // 45 minutes, which is over 30, so IsSysTimeRight becomes false. A
                            // 20-minute gap sets it true. The difference is absolute, so a fast
                            // and a slow local clock count alike.
                            if (Math.Abs((dt - DateTime.Now).TotalMinutes) > 30)
                            {
                                BusinessConsts.IsSysTimeRight = false;
                            }
                            else
                            {
                                BusinessConsts.IsSysTimeRight = true;
                            }
                        }
                        else
                        {
                            LogUtil.Error(serverTime);
                        }
                    }
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Any exception from building the request, making the call or reading the reply is
                // logged, and the platform is reported unavailable.
                LogUtil.Error(e, "连接开放平台异常");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 获取最新升级包
        /// </summary>
        /// <returns></returns>
        public Task<VersionObject> GetVersionObject()
        {
            string storeId = BusinessConsts.StoreNo;
            string posNo = BusinessConsts.PosNo;
            string client = "estore";
            string terminalType = BusinessConsts.UpgradeTerminalType;
            string currentVersion = AppInfo.VersionString;
            // StoreId here carries the store number from BusinessConsts.StoreNo, not
            // BusinessConsts.StoreId, and UpdateFlag is fixed at "1".
            var data1 = new { TerminalType = terminalType, StoreId = storeId, PosNo = posNo, Client = client, UpdateFlag = "1", Version = currentVersion };
            return Post<VersionObject>("server.version.get.new", data1);
        }

        /// <summary>
        /// Lists a POS's setting backups. UploadSetting adds one, and QuerySettingData and
        /// DeleteSettingData address a single backup by its PosLocalSettingBakId.
        /// </summary>
        public Task<List<BakPosLocalSettingResponse>> QuerySettingBakData(string storeId, string posNo)
        {
            var data = new
            {
                Client = "android_pos",
                StoreId = storeId,
                PosNo = posNo,
            };
            return Post<List<BakPosLocalSettingResponse>>("local.setting.query", data);
        }

        internal Task UploadSetting(string settings, string fileName)
        {
            // The member-access projections send StoreId and PosNo under their BusinessConsts
            // names, and Tag carries the file name.
            var data = new
            {
                Data = settings,
                Tag = fileName,
                BusinessConsts.StoreId,
                BusinessConsts.PosNo,
            };
            return Post("local.setting.upload", data);
        }

        internal Task DeleteSettingData(long id)
        {
            var data = new
            {
                PosLocalSettingBakId = id
            };
            return Post("local.setting.delete", data);
        }

        internal Task<BakPosLocalSettingResponse> QuerySettingData(long bakId)
        {
            var data = new
            {
                PosLocalSettingBakId = bakId
            };
            return Post<BakPosLocalSettingResponse>("local.setting.query.insingle", data);

        }

        public Task<List<WorkerAreaInfo>> WorkerAreaStoreLists()
        {
            // Requires a logged-in worker. The worker's Id, not its No, selects the area stores.
            var data = new
            {
                WorkerId = BusinessConsts.Worker.Id,
            };
            return Post<List<WorkerAreaInfo>>("worker.area.store.lists", data);
        }

        public async Task<StoreConfigResponse> GetStoreConfig()
        {
            var data = new
            {
                storeId = BusinessConsts.StoreId,
            };
            // The reply must hold Salt and Data, or indexing throws KeyNotFoundException. The DES
            // key is the salt followed by the store id, e.g. Salt "ab" and StoreId "12" give
            // "ab12". The decrypted text is then read as StoreConfigResponse JSON.
            var dic = await Post<Dictionary<string, string>>("store.config", data);
            var salt = dic["Salt"];
            var quData = dic["Data"];
            string de = SecurityUtil.DesDecrypt(salt + BusinessConsts.StoreId, quData);
            return JsonConvert.DeserializeObject<StoreConfigResponse>(de);
        }

        public Task<List<Worker>> AllWorkersInfo()
        {
            var data = new
            {
            };
            return Post<List<Worker>>("all.workers.info", data);
        }
        public async Task<Dictionary<string, object>> SearchNewProduct(string barcode)
        {
            // Like CreateNewProduct, this reads BusinessConsts.Store.Id and
            // BusinessConsts.WorkerNo rather than StoreId and Worker.No.
            var request = new
            {
                StoreId = BusinessConsts.Store.Id,
                PosNo = BusinessConsts.PosNo,
                WorkerNo = BusinessConsts.WorkerNo,
                Barcode = barcode,
            };
            var result = await Post<Dictionary<string, object>>("product.quick.create.check", request);
            return result;
        }
        public Task<Dictionary<string, object>> CreateNewProduct(Dictionary<string, string> newProduct)
        {
            // The caller's dictionary is modified in place. Any storeId, posNo or workerNo entries
            // it already held are overwritten before posting.
            newProduct["storeId"] = BusinessConsts.Store.Id;
            newProduct["posNo"] = BusinessConsts.PosNo;
            newProduct["workerNo"] = BusinessConsts.WorkerNo;
            return Post<Dictionary<string, object>>("product.quick.create", newProduct);
        }

        public Task<OemTemplateVModel> GetOem()
        {
            // No request body is passed for this service.
            return Post<OemTemplateVModel>("agent.oem.template.info", null);
        }

        public Task<ApiResponse<Dictionary<string, object>>> EOrderSend(OrderObject orderObject)
        {
            // orderObject.Member must be non-null. The POS number comes from the cached Authc
            // entry rather than BusinessConsts.PosNo, and the remaining order fields keep their
            // own property names.
            var data = new
            {
                StoreId = BusinessConsts.Store.Id,
                MemberId = orderObject.Member.Id,
                orderObject.TradeNo,
                PosNo = BusinessDataCache.Cache.Authc.PosNo,
                WorkerNo = BusinessConsts.Worker.No,
                orderObject.SaleDate,
                orderObject.TotalQuantity,
                orderObject.Amount,
                orderObject.DiscountAmount,
                orderObject.ReceivableAmount,
                orderObject.PaidAmount,
                orderObject.Items
            };
            return Post<ApiResponse<Dictionary<string, object>>>("eorder.send", data);
        }

        /// <summary>
        /// 创建语音
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Task<string> CreateTTS(string value)
        {
            // With no cached authorization or a blank store id, no request is sent.
            if (BusinessDataCache.Cache.Authc == null || string.IsNullOrWhiteSpace(BusinessConsts.StoreId))
            {
                return null;
            }
            var data = new
            {
                BusinessConsts.Store.Id,
                Text = value
            };
            return Post<string>("common.createvoice", data)!;
        }

        /// <summary>
        /// A call with an exception and one string binds to this overload, because it needs no
        /// default value filled in. The string then becomes terminalType and the title is the
        /// default. To send a title, also pass terminalType or name the argument title.
        /// </summary>
        public Task BugReport(Exception e, string terminalType = "android_pos")
        {
            return BugReport(e, "自动收集错误", terminalType);
        }

        public Task BugReport(Exception e, string title, string terminalType = "android_pos")
        {
            var info = GetExceptionInfo(e, title);
            // CurrentTerminalType goes out from BusinessConsts next to the terminalType argument,
            // so the server receives both. ErrType is fixed at 1.
            var data = new
            {
                BusinessConsts.CurrentTerminalType,
                Client = "estore",
                TerminalType = terminalType,
                ErrType = 1,// 错误类型：1系统错误、2业务错误、3体系问题
                Version = AppInfo.VersionString,
                BusinessConsts.StoreNo,
                StoreType = "android",
                BusinessConsts.PosNo,
                Title = title,
                Err = info
            };
            return Post("pos.err.upload", data);
        }
        /// <summary>
        /// Message and inner exception text are HTML-encoded, but Source and StackTrace go in raw.
        /// The Source, StackTrace and InnerException sections are dropped when null, while
        /// TargetSite is always written and is left empty when null. Each tag ends with "\n"
        /// followed by Environment.NewLine, so every entry is followed by a blank line.
        /// </summary>
        private string GetExceptionInfo(Exception e, string title)
        {
            var exceptionName = e.GetType().Name;
            StringBuilder sb = new StringBuilder();
            sb.Append("---------------------Header-----------------");
            sb.Append(Environment.NewLine);
            sb.Append("<Title>" + title + "</Title>\n");
            sb.Append(Environment.NewLine);
            sb.Append("<" + exceptionName + ">\n");
            sb.Append(Environment.NewLine);
            // Local time, formatted with the current culture's default pattern.
            sb.Append("<LogDateTime>" + DateTime.Now.ToString() + "</LogDateTime>\n");
            sb.Append(Environment.NewLine);
            sb.Append("<Message>" + System.Net.WebUtility.HtmlEncode(e.Message) + "</Message>\n");
            sb.Append(Environment.NewLine);
            if (e.Source != null)
            {
                sb.Append("<Source>" + e.Source + "</Source>\n");
                sb.Append(Environment.NewLine);
            }
            if (e.StackTrace != null)
            {
                sb.Append("<StackTrace>" + e.StackTrace + "</StackTrace>\n");
                sb.Append(Environment.NewLine);
            }
            if (e.InnerException != null)
            {
                sb.Append("<InnerException>" + System.Net.WebUtility.HtmlEncode(e.InnerException.ToString()) + "</InnerException>\n");
                sb.Append(Environment.NewLine);
            }
            sb.Append("<TargetSite>" + e.TargetSite?.ToString() + "</TargetSite>\n");
            sb.Append(Environment.NewLine);
            sb.Append("</" + exceptionName + ">\n");
            sb.Append(Environment.NewLine);
            sb.Append("---------------------Footer-----------------");
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        public string TestGet()
        {
            try
            {
                // Result blocks the calling thread until the request completes. Any failure is
                // logged and rethrown as a MessageException carrying the caught exception's
                // message.
                return Get<string>(
                "worker.login",
                new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string,string>("name","1111"),
                    new KeyValuePair<string, string>("pwd","1111")
                }).Result;
            }
            catch (Exception e)
            {
                LogUtil.Error("请求错误", e);
                throw MessageException.GetException(e.Message);
            }
        }
    }
}
