/*
 * Takes a barcode payment through the VelviNix provider client and keeps a server-side payment
 * record in step with it through OnlinePayApi. Pay loads merchant parameters from a cache keyed by
 * business type and writes the record before charging. It passes the provider result to the status
 * update only when that result's status is a finished one. Other results go back to the caller for
 * polling through VelviNixQuery, which reads the same cached parameters and throws when the
 * merchant code from payment time no longer matches. Provider exceptions are caught in VelviNix
 * and VelviNixQuery and returned as results whose IsSuccessfulRequest is false.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;
using VelviNix;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services
{
    /// <summary>
	/// 在线支付服务
	/// </summary>
	public class OnlinePayService : BaseService
    {
        /// <summary>
        /// Gateway for the payment records, their status updates, the unfinished-record query and
        /// the stored merchant parameter sets.
        /// </summary>
        private readonly OnlinePayApi _api;

        //会员主扫：微信、支付宝、银联主扫，银联云闪付
        private readonly List<PayBusType> _onlinePayBusTypeForMember = new()
        {
            PayBusType.MemberSweepWechat, PayBusType.MemberSweepAlipay, PayBusType.MemberSweepUnion,
            PayBusType.MemberUnionCloudFlashPay
        };
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="api"></param>
        public OnlinePayService(OnlinePayApi api) : base()
        {
            _api = api;
        }

        /// <summary>
        /// Runs one barcode payment: records it first, calls the provider, then settles the record
        /// only when the provider reports a finished status. A request failure throws, while an
        /// unfinished status comes back with IsNeedQuery set so the caller polls with VelviNixQuery.
        /// </summary>
        public async Task<OnlinePayReponse<T>> Pay<T>(OnlinePayRequest request) where T : class
        {
            // Parameters are loaded before anything is recorded, so a missing parameter set throws
            // from GetPayParameter before any record is added.
            var parameter = await GetPayParameterCache(request.BusType);
            // The merchant code is set on the request before the record is added, so the stored
            // record and the responses carry the code that VelviNixQuery later compares.
            request.LORRATECMerchantCode = parameter.MerchantCode;

            // The record is awaited before the provider call, so if adding it throws, no charge is
            // attempted, and a charge that reaches the provider already has a record to update.
            await AddOnlinePayRecord(request);

            // VelviNix does not let provider exceptions escape; it returns IsSuccessfulRequest
            // false with the exception message in ErrMsg.
            var result = await VelviNix(request, parameter);

            // An unsuccessful request becomes a MessageException carrying ErrMsg, and the record
            // is not updated here.
            if (result.IsSuccessfulRequest)
            {
                // Only statuses in RENRIRAFinishedStatuses settle the record; any other status is
                // left for the caller to poll.
                if (BusinessDefData.RENRIRAFinishedStatuses.Contains(result.Status))
                {
                    // The server's update decides the payment and business outcome, so its fields
                    // are copied into the response and IsNeedQuery is cleared because the status
                    // is final.
                    var updateResponse = await UpdateOnlinePayStatus<T>(result);
                    return new OnlinePayReponse<T>
                    {
                        BusErrMsg = updateResponse.BusErrMsg,
                        BusResult = updateResponse.BusResult,
                        BusType = updateResponse.BusType,
                        IsBusSuccess = updateResponse.IsBusSuccess,
                        IsFinished = updateResponse.IsFinished,
                        IsPaySuccess = updateResponse.IsPaySuccess,
                        LORRATECMerchantCode = updateResponse.LORRATECMerchantCode,
                        PayErrMsg = updateResponse.PayErrMsg,
                        PayTradeNo = updateResponse.PayTradeNo,
                        IsNeedQuery = false
                    };
                }
                else
                {
                    // The status description fills both error messages, and the merchant code and
                    // trade number come from the request side because there is no update response
                    // yet.
                    var msg = BusinessDefData.GetEnumDescption(result.Status);
                    return new OnlinePayReponse<T>
                    {
                        IsBusSuccess = false,
                        IsFinished = false,
                        LORRATECMerchantCode = parameter.MerchantCode,
                        BusErrMsg = msg,
                        BusResult = default,
                        BusType = request.BusType,
                        IsPaySuccess = false,
                        PayErrMsg = msg,
                        PayTradeNo = request.PayTradeNo,
                        IsNeedQuery = true
                    };
                }
            }
            else
                throw MessageException.GetException(result.ErrMsg);
        }

        /// <summary>
        /// 添加在线支付记录，状态为处理中，即默认不显示（需后续主动更新状态） 
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<OnlinePayVModel> AddOnlinePayRecord(OnlinePayRequest request)
        {
            return await _api.AddOnlinePayRecord(request);
        }

        /// <summary>
        /// 更新在线支付状态
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<UpdateOnlinePayStatusResponse<T>> UpdateOnlinePayStatus<T>(OnlinePayResultVModel request) where T : class
        {
            // The provider result is passed as is; T is the type of the business result the server
            // returns in BusResult, which Pay copies into its own response.
            return await _api.UpdateOnlinePayStatus<T>(request);
        }

        /// <summary>
        /// 分页查询未完成的支付记录
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<PageData<OnlinePaySimpleVModel>> QueryUnfinishedOnlinePay(OnlinePayQueryRequest request)
        {
            return await _api.QueryUnfinishedOnlinePay(request);
        }

        #region 聚好付支付、查询

        #region 支付

        /// <summary>
        /// 聚好付支付
        /// </summary>
        /// <param name="request"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private async Task<OnlinePayResultVModel> VelviNix(OnlinePayRequest request, PayParameterVModel parameter)
        {
            var busType = request.BusType;
            var outTradeNo = request.PayTradeNo;
            var payAmount = request.PayAmount;
            var authCode = request.AuthCode;
            var body = request.PayBody;

            // The provider takes whole fen, so a yuan amount of 12.34 becomes 1234.
            var amount = DecimalUtils.Yuan2FenToInt(payAmount);

            try
            {
                // A new client is built on each call from the cached merchant code, RSA private
                // key and AES secret, with an empty string as the third argument to BarcodePay.
                var response = await new VelviNixApi(parameter.MerchantCode, parameter.RsaPrivatekey, parameter.AesSecret)
                    .BarcodePay(outTradeNo, amount, string.Empty, body, authCode);

                // PayTime here is the local clock when the response arrives, not a provider time,
                // and IsSuccessfulRequest follows the provider's BusinessSuccessful flag.
                return new OnlinePayResultVModel
                {
                    MerchantCode = parameter.MerchantCode,
                    Amount = payAmount,
                    OprType = OnlinePayOprType.StartPay,
                    OrderNo = response.order_no,
                    OutTradeNo = response.out_trade_no,
                    ErrMsg = response.Msg,
                    Status = response.status,
                    PayTime = DateTime.Now,
                    IsSuccessfulRequest = response.BusinessSuccessful
                };
            }
            catch (Exception e)
            {
                // The amount is logged in fen, as it was sent to the provider.
                LogUtil.Error($"聚好付-[业务：{busType}][交易编号：{outTradeNo}][支付码：{authCode}]发起支付:<{amount}>分，异常：{e}");
                // The failure result keeps the caller's trade number, an empty order number,
                // NullDate as pay time and AllPaying as status, with the exception message as
                // ErrMsg so that Pay can throw with it.
                return new OnlinePayResultVModel
                {
                    MerchantCode = parameter.MerchantCode,
                    Amount = payAmount,
                    OprType = OnlinePayOprType.StartPay,
                    OrderNo = string.Empty,
                    OutTradeNo = outTradeNo,
                    ErrMsg = e.Message,
                    Status = OrderStaus.AllPaying,
                    PayTime = Consts.NullDate,
                    IsSuccessfulRequest = false
                };
            }
        }
        #endregion

        #region 查询

        /// <summary>
        /// 聚好付查询
        /// </summary>
        /// <param name="lorratecMerchantCode"></param>
        /// <param name="busType"></param>
        /// <param name="outTradeNo"></param>
        /// <returns></returns>
        public async Task<OnlinePayResultVModel> VelviNixQuery(string lorratecMerchantCode, PayBusType busType, string outTradeNo)
        {
            // This reads the same cache entry as Pay, so once the entry is refilled with changed
            // parameters, the merchant code can differ from the one the payment was made under.
            var parameter = await GetPayParameterCache(busType);

            // A query signed with another merchant's keys would not look up this merchant's trade,
            // so a mismatch throws before any provider call.
            ThrowMsgExIF(lorratecMerchantCode != parameter.MerchantCode, "当前聚好付商编与支付商编不一致");
            try
            {
                var response = await new VelviNixApi(parameter.MerchantCode, parameter.RsaPrivatekey, parameter.AesSecret)
                 .QueryOrder(outTradeNo);

                // The amount comes back in fen and is turned into yuan. A missing order number
                // becomes empty, and an empty out_trade_no falls back to the caller's trade number
                // so the result can still be matched to its record. PayTime is the provider's
                // pay_time.
                return new OnlinePayResultVModel
                {
                    MerchantCode = parameter.MerchantCode,
                    Amount = DecimalUtils.Fen2Yuan(response.amount),
                    OprType = OnlinePayOprType.Query,
                    OrderNo = response.order_no ?? string.Empty,
                    OutTradeNo = (response.out_trade_no.IsNullOrEmpty() ? outTradeNo : response.out_trade_no),
                    ErrMsg = response.Msg,
                    Status = response.status,
                    PayTime = response.pay_time,
                    IsSuccessfulRequest = response.BusinessSuccessful,
                };
            }
            catch (Exception e)
            {
                LogUtil.Error($"聚好付-[业务：{busType}][交易编号：{outTradeNo}]发起查询，异常：{e}");
                // The result has the same shape as the VelviNix failure but with Amount 0, so
                // callers must check IsSuccessfulRequest before trusting Status.
                return new OnlinePayResultVModel
                {
                    MerchantCode = parameter.MerchantCode,
                    Amount = 0,
                    OprType = OnlinePayOprType.Query,
                    OrderNo = string.Empty,
                    OutTradeNo = outTradeNo,
                    ErrMsg = e.Message,
                    Status = OrderStaus.AllPaying,
                    PayTime = Consts.NullDate,
                    IsSuccessfulRequest = false,
                };
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// 获取支付参数缓存
        /// </summary>
        /// <param name="busType"></param>
        /// <returns></returns>
        private async Task<PayParameterVModel> GetPayParameterCache(PayBusType busType)
        {
            // There is one cache entry per business type, filled by GetPayParameter on a miss and
            // given 600 as its expiry value.
            var key = DataCacheKey.GetKeyForPayParameter(busType);

            return await DataCache.GetData(key, async () =>
            {
                return await GetPayParameter(busType);
            }, 600);
        }

        /// <summary>
        /// 获取支付参数
        /// </summary>
        /// <param name="busType"></param>
        /// <returns></returns>
        private async Task<PayParameterVModel?> GetPayParameter(PayBusType busType)
        {
            PayParameterVModel? parameter = null;

            // The four member-scan business types try the member-specific parameter set first and
            // fall back to the general set when none exists; every other type uses the general set
            // directly.
            if (_onlinePayBusTypeForMember.Contains(busType))
            {
                parameter = await _api.GetPayParameterForMember();
                // Check is called on whichever set is found, before it is returned to the cache.
                if (parameter != null)
                    parameter.Check();
                else
                {
                    parameter = await _api.GetPayParameter();
                    if (parameter != null)
                        parameter.Check();
                }
            }
            else
            {
                parameter = await _api.GetPayParameter();
                if (parameter != null)
                    parameter.Check();
            }

            // When both lookups return null, this throws a message exception, so callers never get
            // a null parameter set.
            ThrowMsgExIF(parameter == null, "支付参数未设置");

            return parameter!;
        }
    }
}
