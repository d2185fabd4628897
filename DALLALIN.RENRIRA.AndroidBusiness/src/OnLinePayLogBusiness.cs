/*
 * Keeps pos_online_pay_log, the record of each online payment attempt, and drives barcode payments
 * through LORRATECApi. The flow is NewPayLog before the platform call, SetPayLogStatus with the
 * reply, and ToScanPayResult to turn the log into the result the caller sees. QueryBarcodePay
 * repeats the update for payments still pending, and UpdatePayLogQuoteStatus later marks a log as
 * used by a saved order. The log object is updated in place, so the result reflects the status
 * just written.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using VelviNix;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 线上支付流水（pos_online_pay_log）
/// </summary>
public class OnLinePayLogBusiness : BaseBusiness
{
    #region 单例
    private static object _lock = new object();

    private OnLinePayLogBusiness() { }

    private static OnLinePayLogBusiness _instance = null;
    public static OnLinePayLogBusiness Instance
    {
        get
        {
            // Double-checked singleton: the lock is taken only while no instance exists.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new OnLinePayLogBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// 更新支付流水的引用状态（订单保存后锁定此支付，不能再被其他订单使用）
    /// </summary>
    /// <param name="payNo">支付单号</param>
    /// <param name="voucherNo">支付凭证号</param>
    /// <param name="quoteStatus">引用状态</param>
    /// <param name="tradeNo">引用的订单交易号</param>
    /// <param name="quotePayNo">引用的支付单号</param>
    public async Task UpdatePayLogQuoteStatus(string payNo, string voucherNo, OnlinePayQuoteStatusEnum quoteStatus, string tradeNo, string quotePayNo)
    {
        try
        {
            // Matches by payNo, so every row with that pay number is updated.
            string sql = "UPDATE pos_online_pay_log SET quoteStatus=?, quoteTradeNo=?, quotePayNo=?, voucherNo=? WHERE payNo=?;";
            await ExecuteNoneQuery(sql, (int)quoteStatus, tradeNo, quotePayNo, voucherNo, payNo);
        }
        catch (Exception e)
        {
            // Failures are logged and swallowed; the caller is not told that the quote status was
            // not saved.
            LogUtil.Error(e, $"更新线上支付<{payNo}>引用状态异常");
        }
    }

    /// <summary>
    /// 付款码支付的支付方式（支付宝、微信、云闪付、扫码支付、数字人民币、翼支付）
    /// </summary>
    public static bool IsBarcodePayMode(string payModeNo)
    {
        // Six pay mode codes count as barcode payments; any other code returns false.
        return payModeNo == BusinessConsts.PAYMODE_CODE_ALIPAY || payModeNo == BusinessConsts.PAYMODE_CODE_WEIXIN || payModeNo == BusinessConsts.PAYMODE_CODE_YUNSHANFU
            || payModeNo == BusinessConsts.PAYMODE_CODE_SCANPAY || payModeNo == BusinessConsts.PAYMODE_CODE_SZHB || payModeNo == BusinessConsts.PAYMODE_CODE_YZF;
    }

    /// <summary>
    /// 记一笔线上支付流水（发起支付前），状态为支付中
    /// </summary>
    public async Task<OnLinePayLog> NewPayLog(OnLinePayBusTypeEnum busType, string busNo, string payNo, PayMode payMode, decimal amount, string authCode)
    {
        // A new log starts as Pay and UnQuoted; the worker number is null when nobody is signed
        // in.
        var log = new OnLinePayLog
        {
            Id = GenerateId().ToString(),
            BusType = busType,
            BusNo = busNo,
            PayNo = payNo,
            PayTypeNo = payMode.No,
            PayAmount = amount,
            AuthCode = authCode,
            WorkerNo = BusinessConsts.Worker?.No,
            Status = OrderStaus.Pay,
            PayTime = DateTimeUtil.GetNowFormat(),
            QuoteStatus = OnlinePayQuoteStatusEnum.UnQuoted,
        };
        // Inserted before the platform call so that a payment whose reply is lost can still be
        // found and queried.
        await Insert(log);
        return log;
    }

    /// <summary>
    /// 支付平台答复后更新流水：支付成功的记为已支付
    /// </summary>
    public async Task SetPayLogStatus(OnLinePayLog log, OrderStaus status, string msg, string voucherNo)
    {
        log.Status = status;
        log.PayMsg = msg;
        // A null voucher keeps the one already on the log.
        log.VoucherNo = voucherNo ?? log.VoucherNo;
        // PayStatus is 1 only for PaySuccess; every other status, including one still pending,
        // gives 0.
        log.PayStatus = status == OrderStaus.PaySuccess ? 1 : 0;
        await Update(log);
    }

    /// <summary>
    /// 业务单的线上支付流水（最新的在前），可按支付方式筛选
    /// </summary>
    public async Task<List<OnLinePayLog>> QueryPayLogs(string busNo, string payTypeNo = null)
    {
        // The pay type filter and the newest-first order by PayTime are applied in memory after
        // loading all logs for the business number.
        var logs = await Query<OnLinePayLog>(x => x.BusNo == busNo);
        return logs.Where(x => string.IsNullOrEmpty(payTypeNo) || x.PayTypeNo == payTypeNo).OrderByDescending(x => x.PayTime).ToList();
    }

    /// <summary>
    /// 付款码支付（聚好付）：记流水，发起支付，按答复更新流水；支付中或网络异常的，答复需要查询
    /// </summary>
    public async Task<ScanPayResult> BarcodePay(OnLinePayBusTypeEnum busType, string busNo, string payNo, PayMode payMode, decimal amount, string authCode)
    {
        // Payment parameters come from the HLKPAYOFFLINE settings for this business type.
        var parameter = OrderBusiness.Instance.GetPayParameterVModel(PayParameterSignEnum.HLKPAYOFFLINE, busType);
        var log = await NewPayLog(busType, busNo, payNo, payMode, amount, authCode);
        // Any pay mode other than the WeChat code is sent as ZFBZF.
        var payWay = payMode.No == BusinessConsts.PAYMODE_CODE_WEIXIN ? PayWay.WXZF : PayWay.ZFBZF;
        // The amount goes to the platform as an integer in fen; e.g. 12.34 becomes 1234.
        var result = await LORRATECApi.VelviNix(parameter.MerchantCode, parameter.AesSecret, parameter.RsaPrivatekey, payNo,
            DecimalUtils.Yuan2FenToInt(amount), "", authCode, $"{BusinessConsts.Store?.Name}-{busType}", payWay);
        // A resp_code other than "0" means the request itself failed, so the log is closed as
        // PayFail and no query is asked for.
        if (result.resp_code != "0")
        {
            await SetPayLogStatus(log, OrderStaus.PayFail, result.resp_msg, null);
            return ToScanPayResult(log, payMode, false, false);
        }
        await SetPayLogStatus(log, result.status, result.result_msg, result.order_no);
        // Pay and LOGICALERROR are both treated as unknown outcomes that need a later query.
        return ToScanPayResult(log, payMode, result.status == OrderStaus.PaySuccess, result.status == OrderStaus.Pay || result.status == OrderStaus.LOGICALERROR);
    }

    /// <summary>
    /// 查询一笔支付中的付款码支付，按查询结果更新流水
    /// </summary>
    public async Task<ScanPayResult> QueryBarcodePay(OnLinePayLog log)
    {
        var payMode = OrderBusiness.GetPayMode(log.PayTypeNo, true);
        var query = await LORRATECApi.QueryVelviNixResult(new LORRATECQueryParams
        {
            TradeNo = log.BusNo,
            PayNo = log.PayNo,
            PayTypeNo = log.PayTypeNo,
            PayAmount = log.PayAmount,
            BusType = log.BusType,
        }, true);
        // Only a successful query whose result is not LOGICALERROR updates the log from the
        // platform's answer.
        if (query.Item1 && query.Item3 != null && query.Item3.status != OrderStaus.LOGICALERROR)
        {
            await SetPayLogStatus(log, query.Item3.status, query.Item3.result_msg, query.Item3.order_no);
        }
        else if (query.Item4 == 2)
        {
            //支付平台没有这笔支付
            await SetPayLogStatus(log, OrderStaus.PayFail, query.Item2, null);
        }
        // If neither branch ran, the log is unchanged and the result repeats its stored status,
        // still flagged for query when pending.
        return ToScanPayResult(log, payMode, log.Status == OrderStaus.PaySuccess, log.Status == OrderStaus.Pay || log.Status == OrderStaus.LOGICALERROR);
    }

    /// <summary>
    /// 按流水编号查询一笔支付中的付款码支付
    /// </summary>
    public async Task<ScanPayResult> QueryBarcodePay(string logId)
    {
        var log = await Get<OnLinePayLog>(x => x.Id == logId);
        // Throws through ThrowMsgExIF when no log has this id.
        ThrowMsgExIF(log == null, "支付流水不存在");
        return await QueryBarcodePay(log);
    }

    /// <summary>
    /// 付款码支付的退款（聚好付）：退回原支付单号的一部分或全部
    /// </summary>
    public async Task<Tuple<bool, string>> RefundBarcodePay(string payNo, string refundPayNo, decimal amount, string payTypeNo)
    {
        // The amount is converted to fen, and only the success flag and message of the refund
        // reply are kept.
        var result = await LORRATECApi.RefundPayResult(payNo, refundPayNo, DecimalUtils.Yuan2FenToInt(amount), payTypeNo);
        return new Tuple<bool, string>(result.Item1, result.Item2);
    }

    /// <summary>
    /// Builds the caller-facing result from the log; success and needQuery are decided by the
    /// caller, not derived here.
    /// </summary>
    public static ScanPayResult ToScanPayResult(OnLinePayLog log, PayMode payMode, bool success, bool needQuery)
    {
        // An empty pay message falls back to text derived from the status, and an unparsable
        // PayTime becomes the current time.
        return new ScanPayResult
        {
            Status = log.Status,
            PayMode = payMode,
            PayMsg = string.IsNullOrEmpty(log.PayMsg) ? VelviNixUtils.ExchangeStatus(log.Status) : log.PayMsg,
            PayTime = DateTime.TryParse(log.PayTime, out var time) ? time : DateTime.Now,
            OnlinePayLogId = log.Id,
            BusNo = log.BusNo,
            PayNo = log.PayNo,
            PayAmount = log.PayAmount,
            BusinessSuccessful = success,
            IsNeedQuery = needQuery,
            ThirdPayNo = log.VoucherNo,
            AuthCode = log.AuthCode,
        };
    }
}
