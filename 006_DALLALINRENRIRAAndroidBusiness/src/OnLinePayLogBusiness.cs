using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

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
            string sql = "UPDATE pos_online_pay_log SET quoteStatus=?, quoteTradeNo=?, quotePayNo=?, voucherNo=? WHERE payNo=?;";
            await ExecuteNoneQuery(sql, (int)quoteStatus, tradeNo, quotePayNo, voucherNo, payNo);
        }
        catch (Exception e)
        {
            LogUtil.Error(e, $"更新线上支付<{payNo}>引用状态异常");
        }
    }
}
