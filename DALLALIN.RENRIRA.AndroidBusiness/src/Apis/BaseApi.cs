/*
 * Sends the POS client's HTTP calls to a back end whose base address comes from the POS_API_URL
 * environment variable, and holds the method-name strings those calls carry. Calls to the normal
 * /api address are wrapped by BuildRequest in a signed envelope; extend calls post the caller's
 * object as is. Each request goes out through PostData or an inline Flurl chain, with tenant,
 * store, POS, terminal and worker headers read from BusinessConsts at call time. The JSON reply is
 * checked for a Code field, where zero is the only success value. Failures are logged through
 * LogUtil and rethrown as MessageException, except that PostReturnCode hands a non-zero code back
 * in a tuple instead of throwing. The class keeps no instance state, and before login the headers
 * and signing key read from BusinessConsts are empty strings.
 */
using Flurl;
using Flurl.Http;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Runtime;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// Derived classes call the protected Post, PostReturnCode, PostFile and Get helpers with a
    /// method name taken from ApiManager. Nothing is cached between calls, so a change to the
    /// signed-in worker or to the cached authorization shows up in the next request.
    /// </summary>
    public abstract class BaseApi
    {
        /// <summary>
        /// Seconds, the unit Flurl's WithTimeout(int) takes. PostData uses it when no positive
        /// timeout is passed, and PostFile and Get always use it.
        /// </summary>
        protected const int TIME_OUT = 30;

        /// <summary>
        /// 服务地址，环境变量POS_API_URL可改写
        /// </summary>
        public static readonly string ApiHost = Environment.GetEnvironmentVariable("POS_API_URL") ?? "http://pos-service.example";

        /// <summary>
        /// Shared transport for the JSON calls. It sends requestModel as a JSON body and returns
        /// the raw response text unread, leaving parsing and the code check to the callers. HTTP
        /// error statuses and timeouts surface as Flurl exceptions, which every caller catches and
        /// turns into MessageException.
        /// </summary>
        private Task<string> PostData(string apiUrl, object requestModel, int timeout = -1)
        {
            // Zero and negative values both select the default: timeout -1 gives 30 seconds, and
            // timeout 60 gives 60.
            int tt = timeout > 0 ? timeout : TIME_OUT;
            // workerId falls back to "0" when no worker has signed in. The other header values
            // read as empty strings until authorization data is cached.
            return apiUrl
               .WithHeader("tenantId", BusinessConsts.TenantId)
               .WithHeader("posNo", BusinessConsts.PosNo)
               .WithHeader("storeNo", BusinessConsts.StoreNo)
               .WithHeader("terminalType", BusinessConsts.CurrentTerminalType)
               .WithHeader("workerId", (BusinessConsts.Worker?.Id ?? "0").ToStr())
               .WithTimeout(tt)
               .PostJsonAsync(requestModel).ReceiveString();
        }

        /// <summary>
        /// Returns Data from a normal reply. With isNormalApi false, it deserializes the whole body
        /// as T and makes no code check. useExtendApi switches to the /api/extend address and sends
        /// postData unchanged, with no name, app key or signature, so api is then used only in the
        /// log text.
        /// </summary>
        protected async Task<T> Post<T>(string api, object postData, bool useExtendApi = false, bool isNormalApi = true, int timeout = -1)
        {
            // Everything, including the MessageException thrown below for a non-zero code, falls
            // into this catch. A server message therefore reaches the caller after one log entry
            // and a rewrap that keeps only the message text.
            try
            {
                string apiUrl = useExtendApi ? $"{ApiHost}/api/extend" : $"{ApiHost}/api";
                // Every normal call posts to the same /api address, so the name field inside the
                // signed envelope is what tells one method from another.
                var requestModel = (useExtendApi) ? postData : BuildRequest(api, postData);
                // The caller's timeout is passed through. Among the JSON post helpers, only this
                // overload exposes it.
                string response = await PostData(apiUrl, requestModel, timeout: timeout);
                if (isNormalApi)
                {
                    // The body is parsed twice. This first parse reads only Code and Msg, so a
                    // failing reply is reported by its Msg before any attempt is made to read Data
                    // as T.
                    var baseResponseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(response);
                    // Any code other than zero fails, whether positive or negative.
                    if (baseResponseModel.Code != 0)
                    {
                        // A null Msg becomes an empty message text.
                        throw new MessageException(baseResponseModel.Msg ?? "");
                    }
                    // Reached only when Code is zero, so the check just below repeats the one
                    // above on the same response text.
                    var rt = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<T>>(response);
                    if (rt.Code == 0)
                        return rt.Data;
                    else
                        throw new MessageException(rt.Msg ?? "");
                }
                else
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                LogUtil.Error($"请求{api}错误", ex);
                // Only ex.Message is carried forward. The original exception and its stack are not
                // attached here, unlike in Get.
                throw new MessageException(ex.Message);
            }
        }
        /// <summary>
        /// Unlike Post&lt;T&gt;, a reply with a non-zero Code does not throw. A reply whose Code is
        /// 3 returns (3, its Msg, default(T)), and a Code of zero returns (0, Msg, Data). Only
        /// transport and JSON failures throw, as MessageException. There is no extend or raw-body
        /// option, and the 30-second default timeout always applies.
        /// </summary>
        protected async Task<Tuple<int, string?, T?>> PostReturnCode<T>(string api, object postData)
        {
            try
            {
                string apiUrl = $"{ApiHost}/api";
                var requestModel = BuildRequest(api, postData);
                string response = await PostData(apiUrl, requestModel);
                // Printed on every call before the code check, so failed replies appear too. The
                // printed request includes the envelope's data and sign.
                Console.WriteLine($"请求地址:{apiUrl},参数:{Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)},返回:{response}");
                var baseResponseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(response);
                if (baseResponseModel.Code != 0)
                {
                    return new Tuple<int, string?, T?>(baseResponseModel.Code, baseResponseModel.Msg, default);
                }
                var rt = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<T>>(response);
                // Code and Msg come from the first parse; only Data is taken from the second.
                return new Tuple<int, string?, T?>(baseResponseModel.Code, baseResponseModel.Msg, rt.Data);
            }
            catch (Exception ex)
            {
                LogUtil.Error($"请求{api}错误", ex);
                throw new MessageException(ex.Message);
            }
        }
        /// <summary>
        /// Routes requests the same way as Post&lt;T&gt; but discards the reply. With isNormalApi
        /// true, only a non-zero Code matters. With false, any reply that arrives without a
        /// transport error counts as success. It has no timeout parameter, so the 30-second default
        /// applies.
        /// </summary>
        protected async Task Post(string api, object postData, bool useExtendApi = false, bool isNormalApi = true)
        {
            try
            {
                string apiUrl = useExtendApi ? $"{ApiHost}/api/extend" : $"{ApiHost}/api";
                var requestModel = (useExtendApi) ? postData : BuildRequest(api, postData);
                string response = await PostData(apiUrl, requestModel);
                // Unlike Post<T>, this overload prints the address, the serialized request and the
                // raw reply to the console on every call.
                Console.WriteLine($"请求地址:{apiUrl},参数:{Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)},返回:{response}");
                if (isNormalApi)
                {
                    var baseResponseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(response);
                    if (baseResponseModel.Code != 0)
                    {
                        throw new MessageException(baseResponseModel.Msg ?? "");
                    }
                }                
            }
            catch (Exception ex)
            {
                LogUtil.Error($"请求{api}错误", ex);
                throw new MessageException(ex.Message);
            }
        }

        /// <summary>
        /// Uploads one file, read from the local path fileName, as multipart form data to the fixed
        /// /api/upload/zip address. The api name still goes into the signed envelope, but the
        /// envelope's properties travel as separate string form fields beside the file rather than
        /// as a JSON body.
        /// </summary>
        protected async Task<T> PostFile<T>(string api, object postData, string fileName, bool isNormalApi = true)
        {
            try
            {
                string apiUrl = $"{ApiHost}/api/upload/zip";
                var requestModel = BuildRequest(api, postData);
                // The headers are built inline rather than through PostData. terminalType is the
                // literal "android_pos" instead of CurrentTerminalType, so it stays fixed even if
                // CurrentTerminalType is reassigned.
                string response = await apiUrl
                               .WithHeader("tenantId", BusinessConsts.TenantId)
                               .WithHeader("posNo", BusinessConsts.PosNo)
                               .WithHeader("storeNo", BusinessConsts.StoreNo)
                               .WithHeader("terminalType", "android_pos")
                               .WithHeader("workerId", (BusinessConsts.Worker?.Id ?? "0").ToStr())
                               .WithTimeout(TIME_OUT)
                               .PostMultipartAsync(mp =>
                               {
                                   // The part is named file1. The null content type and file name
                                   // are left to Flurl's defaults, and the file is read through a
                                   // 4096-byte buffer.
                                   mp.AddFile("file1", fileName, null, 4096, null)
                                   .AddStringParts(requestModel);
                               }).ReceiveString();
                Console.WriteLine($"请求地址:{apiUrl},参数:{Newtonsoft.Json.JsonConvert.SerializeObject(requestModel)},返回:{response}");
                if (isNormalApi)
                {
                    // Parsed once as ApiResponse<T>, without the BaseResponse pre-check that
                    // Post<T> makes, so Data is read as T before Code is looked at.
                    var rt = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<T>>(response);
                    if (rt.Code == 0)
                        return rt.Data;
                    else
                        throw new MessageException(rt.Msg ?? "");
                }
                else
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                LogUtil.Error($"请求{api}错误", ex);
                throw new MessageException(ex.Message);
            }
        }

        /// <summary>
        /// Sends keyValuePairs as a query string on a plain GET, with no envelope or signature. The
        /// api name is not added to the address, so it appears only in the log and the error text.
        /// Flurl deserializes the reply straight into ApiResponse&lt;T&gt;.
        /// </summary>
        protected async Task<T> Get<T>(string api, List<KeyValuePair<string, string>> keyValuePairs, bool useExtendApi = false)
        {
            string url = useExtendApi ? $"{ApiHost}/api/extend" : $"{ApiHost}/api";
            try
            {
                // NullValueHandling.Remove drops pairs whose value is null from the query, so they
                // are not sent as empty parameters.
                var responseModel = await url.WithHeader("tenantId", BusinessConsts.TenantId)
                               .WithHeader("posNo", BusinessConsts.PosNo)
                               .WithHeader("terminalType", BusinessConsts.CurrentTerminalType)
                               .WithHeader("storeNo", BusinessConsts.StoreNo)
                               .WithHeader("workerId", (BusinessConsts.Worker?.Id ?? "0").ToStr())
                               .WithTimeout(TIME_OUT)
                               .SetQueryParams(keyValuePairs, NullValueHandling.Remove)
                               .GetJsonAsync<ApiResponse<T>>();
                if (responseModel.Code == 0)
                    return responseModel.Data;
                // This exception is caught just below and wrapped. Callers therefore see the
                // generic 请求{api}错误 text as Message, with this server message held in
                // InnerException.
                throw new MessageException("请求" + api + "错误:" + responseModel.Msg);
            }
            catch (Exception ex)
            {
                LogUtil.Error($"请求{api}错误", ex);
                // Unlike the Post helpers, this keeps the original exception as InnerException, so
                // transport errors keep their type and stack.
                throw new MessageException("请求" + api + "错误", ex);
            }
        }

        /// <summary>
        /// Wraps a call in the envelope the /api address expects, then signs it. data is serialized
        /// to a JSON string, so it is signed and sent as text. Null data stays null and is left out
        /// of the signature.
        /// </summary>
        private RequestModel BuildRequest(string apiName, object? data)
        {
            // sign starts empty and is not one of the signed fields; it is filled in at the end.
            var requestModel = new RequestModel()
            {
                app_key = BusinessConsts.AppKey,
                data = data == null ? null : Newtonsoft.Json.JsonConvert.SerializeObject(data),
                format = "json",
                name = apiName,
                sign = string.Empty,
                timestamp = DateTime.Now,
                version = Microsoft.Maui.ApplicationModel.AppInfo.VersionString,
            };

            // SortedDictionary orders the fields by key, which fixes the signing order no matter
            // what order the Add calls come in: app_key, data, format, name, timestamp, version.
            var sb = new SortedDictionary<string, string>();
            sb.Add("app_key", requestModel.app_key);
            if (requestModel.data != null)
                sb.Add("data", requestModel.data);
            sb.Add("format", requestModel.format);
            sb.Add("name", requestModel.name);
            // The timestamp is signed as local time, to whole seconds, in this fixed pattern;
            // changing the pattern changes the signed string.
            sb.Add("timestamp", requestModel.timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Add("version", requestModel.version);
            var sb2 = new StringBuilder();
            // Keys and values are joined with no separator. For example, app key k1, name ruok, no
            // data and version v give app_keyk1formatjsonnameruoktimestamp, then the timestamp
            // text, then versionv.
            foreach (var key in sb.Keys)
                sb2.Append(key).Append(sb[key]);
            // The secret is placed both before and after the joined string, and the whole is
            // hashed with MD5 through SecurityUtil. The secret itself is never put into the
            // envelope. With no authorization cached, both the app key and the secret are empty
            // strings.
            var sign = SecurityUtil.ToMD5(BusinessConsts.AppSecret + sb2.ToString() + BusinessConsts.AppSecret);
            requestModel.sign = sign;
            return requestModel;
        }


        /// <summary>
        /// Method-name strings grouped by area; a normal call sends one as the envelope's name
        /// field. Several groups hold the same string under different constants, such as
        /// pos.err.upload, upload.business.order and member.card.type, so editing one value does
        /// not change its twin.
        /// </summary>
        protected class ApiManager
        {
            /// <summary>
            /// Mostly the list and version names used to download data to the terminal.
            /// UploadPosError here has the same value as CommonApiManager.UploadAndroidError.
            /// </summary>
            public class DownloadApiManager
            {
                /// <summary>
                /// 请求服务器所有数据的版本号
                /// </summary>
                public const string GetServerDataVersion = "server.data.version";

                /// <summary>
                /// 验证本地数据版本是否有效
                /// </summary>
                public const string DataVersionCheck = "data.version.check";

                /// <summary>
                /// 上传POS出错信息
                /// </summary>
                public const string UploadPosError = "pos.err.upload";

                /// <summary>
                /// Like every constant in these groups, only the string value goes on the wire as
                /// the envelope's name, so renaming the constant leaves requests unchanged.
                /// </summary>
                public const string DownloadNewProduct = "download.new.product";

                /// <summary>
                /// 获取最新的品牌数据
                /// </summary>
                public const string DownloadProductBrand = "product.brand.lists";

                /// <summary>
                /// 获取最新的类别
                /// </summary>
                public const string DownloadProductCategory = "product.category.lists";

                /// <summary>
                /// 获取最新的单位
                /// </summary>
                public const string DownloadProductUnit = "product.unit.lists";

                /// <summary>
                /// 获取最新的商品数据
                /// </summary>
                public const string DownloadProduct = "product.lists";

                /// <summary>
                /// 获取最新的商品条码数据
                /// </summary>
                public const string DownloadProductCode = "product.code.lists";

                /// <summary>
                /// 获取最新的商品供应关联数据
                /// </summary>
                public const string DownloadProductContact = "product.contact.lists";

                /// <summary>
                /// 获取最新的商品型号数据
                /// </summary>
                public const string DownloadProductSpec = "product.spec.lists";

                /// <summary>
                /// 获取最新的商品库存数据
                /// </summary>
                public const string DownloadStoreProduct = "store.product.lists";

                public const string DownloadWorker = "worker.lists";

                public const string PosWorkerModule = "worker.posmodule.lists";

                /// <summary>
                /// 获取最新的收银员角色
                /// </summary>
                public const string DownloadWorkerRole = "worker.pos.role.lists";

                /// <summary>
                /// 获取最新的收银员权限
                /// </summary>
                public const string DownloadWorkerData = "worker.rule.list";

                /// <summary>
                /// 获取最新的供应商
                /// </summary>
                public const string DownloadSupplier = "supplier.lists";

                /// <summary>
                /// 获取最新的结算账户
                /// </summary>
                public const string DownloadPayMode = "payMode.lists";

                /// <summary>
                /// 所属门店
                /// </summary>
                public const string DownloadStoreInfo = "store.list";

                /// <summary>
                /// 获取最新的仓库
                /// </summary>
                public const string DownloadWarehouse = "warehouse.list";

                /// <summary>
                /// 获取会员功能设置
                /// </summary>
                public const string DownloadMemberSetting = "member.setting";

                /// <summary>
                /// 获取最新的会员等级
                /// </summary>
                public const string DownloadMemberLevel = "member.level";

                /// <summary>
                /// 获取最新的会员等级类别优惠
                /// </summary>
                public const string DownloadMemberLevelCategoryDiscount = "member.level.category.discount";

                /// <summary>
                /// 获取最新的会员类别
                /// </summary>
                public const string DownloadMemberType = "member.type";

                /// <summary>
                /// 获取最新的会员标识分组
                /// </summary>
                public const string DownloadMemberTagGroup = "member.tag.group";

                /// <summary>
                /// 获取最新的会员标识
                /// </summary>
                public const string DownloadMemberTag = "member.tag";

                /// <summary>
                /// 获取最新的积分规则
                /// </summary>
                public const string DownloadMemberPointRule = "member.point.rule";

                /// <summary>
                /// 获取最新的类别积分规则
                /// </summary>
                public const string DownloadMemberPointRuleCategory = "member.point.rule.category";

                /// <summary>
                /// 获取最新的品牌积分规则
                /// </summary>
                public const string DownloadMemberPointRuleBrand = "member.point.rule.brand";

                /// <summary>
                /// 获取会员卡类型
                /// </summary>
                public const string DownloadMemberCardType = "member.card.type";

                /// <summary>
                /// 获取会员卡消费范围的关系
                /// </summary>
                public const string DownloadMemberCardTypeConsumeRange = "member.card.type.consume.range";

                /// <summary>
                /// 获取优惠规则数据
                /// </summary>
                public const string DownloadNewPromotion = "download.new.promotion";

                /// <summary>
                /// 获取最新营销活动数据
                /// </summary>
                public const string DownloadPromotionTicket = "promotion.ticket.lists";

                /// <summary>
                /// 获取最新营销商品黑名单
                /// </summary>
                public const string DownloadPromotionProductBlack = "promotion.product.black.lists";

                /// <summary>
                /// 获取最新的品牌优惠数据
                /// </summary>
                public const string DownloadPromotionBrand = "promotion.brand.lists";

                /// <summary>
                /// 获取最新的类别优惠数据
                /// </summary>
                public const string DownloadPromotionCategory = "promotion.category.lists";

                /// <summary>
                /// 获取最新的商品优惠数据
                /// </summary>
                public const string DownloadPromotionProduct = "promotion.product.lists";

                /// <summary>
                /// 获取最新的组合优惠数据
                /// </summary>
                public const string DownloadPromotionMixRule = "promotion.mix.rule.lists";

                /// <summary>
                /// 获取最新批量送礼管理数据
                /// </summary>
                public const string DownloadPromotionGiftProduct = "promotion.gift.product.lists";

                /// <summary>
                /// 获取次卡类型管理数据
                /// </summary>
                public const string DownloadTimesCountProject = "member.times.count.project.list";

                /// <summary>
                /// 获取次卡次数管理数据
                /// </summary>
                public const string DownloadTimesCountProjectDetail = "member.times.count.project.detail.list";

                /// <summary>
                /// The .extend suffix is only part of the name string. Sending to /api/extend is
                /// chosen separately, by the useExtendApi flag of Post.
                /// </summary>
                public const string DownloadPaymentParameter = "pay.setting.list.extend";

                /// <summary>
                /// 获取扫码枪，钱箱，打印机参数
                /// </summary>
                public const string DownloadPaymentGroupParameter = "pay.group.setting.list";

                /// <summary>
                /// 获取pos本地配置
                /// </summary>
                public const string DownloadSalesSetting = "pos.sale.setting.template";

                public const string DownloadViceScreen = "advert.picture.lists";

                public const string DownloadViceScreenCaption = "advert.caption.lists";

                /// <summary>
                /// 商城商品
                /// </summary>
                public const string DownloadPlateform = "plateform.lists";

                /// <summary>
                /// 系统参数
                /// </summary>
                public const string DownloadBaseparameter = "baseparameter.list";
                /// <summary>
                /// 自定义目录
                /// </summary>
                public const string DownloadProductPlus = "product.plus.lists";

                /// <summary>
                /// 自定义打印机开票图片
                /// </summary>
                public const string DownloadPrintImg = "print.image.list";
            }
            /// <summary>
            /// Login, registration, status, upload and version-check names. UploadOrder has the
            /// same value as OrderApiManager.UploadBusinessOrder.
            /// </summary>
            public class CommonApiManager
            {
                /// <summary>
                /// 登录
                /// </summary>
                public const string Login = "worker.login";

                /// <summary>
                /// 修改密码
                /// </summary>
                public const string ChangePassword = "worker.newpwd";

                public const string Logout = "";

                /// <summary>
                /// 终端注册
                /// </summary>
                public const string Register = "registextend";

                /// <summary>
                /// 终端状态检查
                /// </summary>
                public const string CheckPosStatus = "pos.status.check";

                public const string GetCreateTenantQrCode = "getCreateTenantQr";

                /// <summary>
                /// 检查新租户是否成功
                /// </summary>
                public const string GetRegisterTenant = "getRegisterTenant";

                /// <summary>
                /// 活动检查
                /// </summary>
                public const string Ruok = "ruok";



                /// <summary>
                /// 上传POS出错信息
                /// </summary>
                public const string UploadAndroidError = "pos.err.upload";

                /// <summary>
                /// 上传订单
                /// </summary>
                public const string UploadOrder = "upload.business.order";

                /// <summary>
                /// 上传POS操作日志
                /// </summary>
                public const string UploadPosOperateLog = "posoperate.log.upload";

                /// <summary>
                /// 上传日志文件
                /// </summary>
                public const string UploadLogs = "android.logData.upload";

                /// <summary>
                /// 上传交班小票
                /// </summary>
                public const string UploadShiftTicket = "upload.shift.ticket";

                /// <summary>
                /// 图片压缩包
                /// </summary>
                public const string UploadZipFile = "upload.zip.file";

                /// <summary>
                /// 助手自动售卖
                /// </summary>
                public const string QueryAutoSellingProduct = "assistant.product.saleamount.sort";

                /// <summary>
                /// 检查版本更新
                /// </summary>
                public const string CheckVersion = "server.version.get.new";

                /// <summary>
                /// 查本地备份配置
                /// </summary>
                public const string QueryLoaclSettingBak = "local.setting.query";
            }

            /// <summary>
            /// Member, card, point, coupon and gift-card names. MemberCardType has the same value
            /// as DownloadApiManager.DownloadMemberCardType.
            /// </summary>
            public class MemberApiManager
            {
                /// <summary>
                /// 会员登录(会员登录,积分获取，优惠券列表)
                /// </summary>
                public const string Login = "";

                /// <summary>
                /// 积分余额增减
                /// </summary>
                public const string MemberPointChange = "member.point.change";

                /// <summary>
                /// 积分支付验证
                /// </summary>
                public const string MemberPointPayCheck = "member.point.pay.check";

                /// <summary>
                /// 积分支付
                /// </summary>
                public const string MemberPointPay = "member.point.pay";

                /// <summary>
                /// 获取会员优惠券
                /// </summary>
                public const string MemberElecCouponNewQuery = "member.elecCoupon.newQuery";

                /// <summary>
                /// 优惠券短信验证
                /// </summary>
                public const string OrderElecCouponCheckExtend = "order.elecCoupon.check.extend";

                /// <summary>
                /// 会员新增
                /// </summary>
                public const string MemberOpen = "member.open";

                /// <summary>
                /// 会员新增
                /// </summary>
                public const string MemberOpenNewCard = "member.open.newcard";

                /// <summary>
                /// 会员修改
                /// </summary>
                public const string MemberUpdate = "member.update";


                /// <summary>
                /// 会员修改
                /// </summary>
                public const string MemberUpdateSimple = "member.update.simple";

                /// <summary>
                /// 会员卡类型
                /// </summary>
                public const string MemberCardType = "member.card.type";

                /// <summary>
                /// 会员退卡检查
                /// </summary>
                public const string MemberCardCancelCheck = "member.card.cancel.check";
                /// <summary>
                /// 会员退卡
                /// </summary>
                public const string MemberCardCancel = "member.card.cancel";
                /// <summary>
                /// 会员换会员卡
                /// </summary>
                public const string MemberCardExchange = "member.card.exchange";

                /// <summary>
                /// 会员换卡
                /// </summary>
                public const string MemberCardChange = "member.card.change";

                /// <summary>
                /// 会员卡充值方案查询
                /// </summary>
                public const string MemberCardRechargeSchemeQuery = "member.card.recharge.scheme.query";
                /// <summary>
                /// 会员卡充值
                /// </summary>
                public const string MemberCardRecharge = "member.card.recharge";
                /// <summary>
                /// 小额充值(充值送)活动检查
                /// </summary>
                public const string MemberSmallRechargeMarketingQuery = "member.small.recharge.marketing.query";

                /// <summary>
                /// 小额充值(充值送)
                /// </summary>
                public const string MemberSmallRecharge = "member.small.recharge";
                /// <summary>
                /// 会员卡充值记录列表
                /// </summary>
                public const string MemberRechargeList = "member.recharge.list";
                /// <summary>
                /// 会员卡充值冲正
                /// </summary>
                public const string MemberCardRechargeReverse = "member.card.recharge.reverse";


                /// <summary>
                /// 次卡方案查询
                /// </summary>
                public const string MemberTimesCountSchemeQuery = "member.times.count.scheme.query";
                /// <summary>
                /// 会员卡次卡充值
                /// </summary>
                public const string MemberTimesCountProjectRecharge = "member.times.count.project.recharge";
                /// <summary>
                /// 次卡—次数查询
                /// </summary>
                public const string MemberTimesCountMemberTimesQuery = "member.times.count.memberTimesQuery";
                /// <summary>
                /// 会员卡次卡消费
                /// </summary>
                public const string MemberTimesCountProjectConsume = "member.times.count.project.consume";


                /// <summary>
                /// 会员卡次卡退次
                /// </summary>
                public const string MemberTimesCountProjectRefund = "member.times.count.project.refund";
                /// <summary>
                /// 查询会员已购
                /// </summary>
                public const string MemberPurchasedProductList = "member.purchased.product.list";

                /// <summary>
                /// 会员已购商品排行
                /// </summary>
                public const string MemberPurchasedProducSortList = "member.purchased.product.sort.list";

                /// <summary>
                /// 会员已购品牌排行
                /// </summary>
                public const string MemberPurchasedBrandSortList = "member.purchased.brand.sort.list";

                /// <summary>
                /// 会员交易记录查询
                /// </summary>
                public const string MemberTradeQuery = "member.trade.query";

                /// <summary>
                /// 会员会员交易支付检查
                /// </summary>
                public const string MemberTradePayCheck = "member.trade.pay.check";
                /// <summary>
                /// 会员交易支付
                /// </summary>
                public const string MemberTradePay = "member.trade.pay";

                /// <summary>
                /// 会员礼品信息列表
                /// </summary>
                public const string MemberGiftInfoList = "member.gift.info.list";
                /// <summary>
                /// 会员礼品兑换商品
                /// </summary>
                public const string MemberGiftExchangeProduct = "member.gift.exchange.product";
                /// <summary>
                /// 会员礼品兑换金额
                /// </summary>
                public const string MemberGiftExchangeAmount = "member.gift.exchange.amount";

                /// <summary>
                /// 未写卡礼品卡激活
                /// </summary>
                public const string GiftCardActive = "giftcard.active";
                /// <summary>
                /// 礼品卡查询
                /// </summary>
                public const string GiftCardQuery = "giftcard.query";
                /// <summary>
                /// 礼品卡交易无单支付
                /// </summary>
                public const string GiftCardTradePayCheck = "giftcard.trade.pay.check";
                /// <summary>
                /// 礼品卡交易无单支付
                /// </summary>
                public const string GiftCardTradePay = "giftcard.trade.pay";
                /// <summary>
                /// 礼品卡销售订单上传
                /// </summary>
                public const string GiftCardSaleOrderUpload = "gift.card.sale.order.upload";
                /// <summary>
                /// 礼品卡交易记录查询
                /// </summary>
                public const string GiftCardTradeQuery = "giftcard.trade.query";
                /// <summary>
                /// 会员带入
                /// </summary>
                public const string MemberChangeAmounSave = "member.change.amount.save";

                /// <summary>
                /// 会员兑换退款交易
                /// </summary>
                public const string MemberChangeAmounPay = "member.change.amount.pay";

                /// <summary>
                /// 查询会员列表
                /// </summary>
                public const string MemberList = "member.list";

                /// <summary>
                /// 查询会员列表扩展
                /// </summary>
                public const string MemberListExtend = "member.list.extend";

                /// <summary>
                /// 发送验证码
                /// </summary>
                public const string MemberVerificationCodeSend = "member.verification.code.send";

                /// <summary>
                /// 单笔查询(会员短信验证)
                /// </summary>
                public const string MemberQuery = "member.query";

                /// <summary>
                /// 会员卡修改密码
                /// </summary>
                public const string MemberCardUpdatePwd = "member.card.updatePwd";

                /// <summary>
                /// 会员密码
                /// </summary>
                public const string MemberPwdValid = "member.pwd.valid";

                /// <summary>
                /// 套餐查询
                /// </summary>
                public const string PlusProgrammeLists = "plus.programme.lists";

                /// <summary>
                /// 套餐卡售卡
                /// </summary>
                public const string PlusProgrammeOrderUpload = "plus.programme.order.upload";

                /// <summary>
                /// 会员无单退款
                /// </summary>
                public const string MemberNotOrderRefund = "member.notOrder.refund";
            }

            /// <summary>
            /// Its single value repeats CommonApiManager.UploadOrder, so both constants produce
            /// identical requests.
            /// </summary>
            public class OrderApiManager
            {
                /// <summary>
                /// 上传收银订单
                /// </summary>
                public const string UploadBusinessOrder = "upload.business.order";
            }

            public class PromotionApiManager
            {
                public const string SalePromotionQuantityQuery = "sale.promotion.quanty.query";
            }

            /// <summary>
            /// Stock query and loss-inventory names, used with the same signed envelope as the
            /// other groups.
            /// </summary>
            public class StockApiManager
            {
                /// <summary>
                /// 商品库存查询(增强2)
                /// </summary>
                public const string StockSummaryWareHouseExetndSignSpec = "stock.summary.warehouse.extend.signSpec";

                /// <summary>
                /// 商品库存查询(增强)
                /// </summary>
                public const string StockSummaryWareHouseExetnd = "stock.summary.warehouse.extend";

                /// <summary>
                /// 保存盘点记录(增强)
                /// </summary>
                public const string FrmLossInventoryAdd = "frmLoss.inventory.add";
            }
        }
    }
}
