/*
 * Wraps a remote payment client (VelviNixApi) behind four static entry points: barcode payment,
 * payment query, refund and refund query. Barcode payment takes merchant credentials from its
 * caller. The other three read merchant_code, aes_secret and rsa_privatekey from the JSON body of
 * the HLKPAYOFFLINE pay parameter returned by OrderBusiness. Each call builds its own client, logs
 * the request and the serialized reply, and turns the outcome into a result object or tuple
 * instead of letting exceptions escape. The class keeps no fields, so calls share no state and
 * need no particular order.
 */
using Flurl;
using Flurl.Http;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System.Security.Cryptography;
using LogUtil = DALLALIN.RENRIRA.SELVITIA.Common.LogUtil;

namespace VelviNix;

public class LORRATECApi
{
    /// <summary>
    /// 银联支付
    /// </summary>
    /// <param name="merchant_code">商户号</param>
    /// <param name="out_trade_no">订单号</param>
    /// <param name="amount">金额 单位：分</param>
    /// <param name="notify_url">回调通知地址</param>
    /// <param name="body">描述</param>
    /// <param name="auth_code">授权码</param>
    public static async Task<BarcodePayOrderResult> VelviNix(string merchant_code, string aes_secret, string rsa_privatekey, string out_trade_no, int amount, string notify_url, string auth_code, string body, PayWay payWay)
    {
        // The client is built with false as its last argument here, whereas the query and refund
        // methods pass true.
        VelviNixApi velviNixApi = new VelviNixApi(merchant_code, rsa_privatekey, aes_secret, false);
        try
        {
            return await velviNixApi.BarcodePay(out_trade_no, payWay, amount, notify_url, body, auth_code);
        }
        catch (Exception  ex)
        {
            // A VelviNixException is mapped to resp_code "-1" carrying the exception message;
            // every other exception falls through to the else branch.
            if (ex is VelviNixException)
            {
                LogUtil.Error(string.Format("订单[{0}]发起聚好付支付（{1}）支付:<{2}>分异常：{3}", out_trade_no, payWay.ToString(), amount.ToString(), ex.Message));
                return new BarcodePayOrderResult
                {
                    resp_code = "-1",
                    resp_msg = ex.Message
                };
            } else {
                // Any other exception yields resp_code and result_code "0" with status
                // LOGICALERROR and the order number, so a caller checking only the codes sees
                // success; the status field is what separates this case from a real result.
                return new BarcodePayOrderResult {
                    resp_code = "0",     // 成功
                    resp_msg = ex.Message,
                    result_code = "0",
                    status = OrderStaus.LOGICALERROR,    // 逻辑错误
                    result_msg = "网络异常",
                    out_trade_no = out_trade_no
                };
            }
            
        }
    }

    /// <summary>
    /// 根据支付方式编码获取聚好付支付方式
    /// </summary>
    private static string GetPayType(string payTypeNo)
    {
        // 支付类型
        var velviNixWay = string.Empty;
        // Maps a pay type code to a display name used only in log lines. For example "09" gives
        // the name set in that case, while any code outside 04, 05, 09, 12 and 13, including null,
        // leaves the name empty.
        switch (payTypeNo)
        {
            case "04":
                // 支付宝扫码
                velviNixWay = "支付宝支付";
                break;
            case "05":
                //微信扫码
                velviNixWay = "微信支付";
                break;
            case "09":
                //云闪付
                velviNixWay = "云闪付支付";
                break;
            case "12":
                //数字人民币支付
                velviNixWay = "数字人民币支付";
                break;
            case "13":
                //翼支付扫码
                velviNixWay = "翼支付";
                break;
        }

        // An unknown code throws a plain Exception, which the callers' catch blocks turn into an
        // error result; in QueryVelviNixResult it is not a VelviNixException, so it takes the
        // LOGICALERROR path.
        if (string.IsNullOrWhiteSpace(velviNixWay))
        {
            throw new Exception("支付方式不存在");
        }

        return velviNixWay;
    }

    /// <summary>
    /// 查询并处理支付结果
    /// </summary>
    /// <param name="lorraTecQueryParams">平台实体</param>
    /// <param name="payCheck">查询方式 如果是支付检查传true,使用订单编号,否则使用订单的TradeNo,false</param>
    public static async Task<Tuple<bool, string, QueryOrderResult, int>> QueryVelviNixResult(LORRATECQueryParams lorraTecQueryParams, bool payCheck = false)
    {
        try
        {
            // A missing TradeNo returns code 2 before any configuration lookup or remote call,
            // even when payCheck would query by PayNo instead.
            if (string.IsNullOrEmpty(lorraTecQueryParams.TradeNo))
            {
                return new Tuple<bool, string, QueryOrderResult, int>(false, "聚好付支付失败,请重新尝试支付!", null, 2);
            }

            // Item1 reports whether the parameter was found, Item2 holds the failure message
            // returned with code 1, and Item3.Body holds the credential JSON.
            var result = OrderBusiness.Instance.GetPayParameter(PayParameterSignEnum.HLKPAYOFFLINE, lorraTecQueryParams.BusType);
            if (!result.Item1)
            {
                return new Tuple<bool, string, QueryOrderResult, int>(false, result.Item2, null, 1);
            }

            // Absent keys fall back to empty strings and are passed on to the client unchanged.
            var body = JsonUtils.Deserialize<Dictionary<string, object>>(result.Item3.Body);
            var merchant_code = body.ContainsKey("merchant_code") ? body["merchant_code"].ToString() : "";
            var aes_secret = body.ContainsKey("aes_secret") ? body["aes_secret"].ToString() : "";
            var rsa_privatekey = body.ContainsKey("rsa_privatekey") ? body["rsa_privatekey"].ToString() : "";
            var velviNixWay = GetPayType(lorraTecQueryParams.PayTypeNo);
            
            LogUtil.Info(string.Format("订单[{0}]发起聚好付支付({1})查询,支付:<{2}>分", lorraTecQueryParams.PayNo, velviNixWay, DecimalUtils.Yuan2Fen(lorraTecQueryParams.PayAmount)));

            // payCheck selects which identifier is queried: PayNo when true, TradeNo otherwise.
            VelviNixApi velviNixApi = new VelviNixApi(merchant_code, rsa_privatekey, aes_secret, true);
            // 接口查询
            QueryOrderResult queryOrderResult =
                await velviNixApi.QueryOrder(payCheck ? lorraTecQueryParams.PayNo : lorraTecQueryParams.TradeNo);
            LogUtil.Info(string.Format("订单[{0}]收到聚好付支付({1})查询,查询结果:<{2}>", lorraTecQueryParams.PayNo,
                velviNixWay, JsonUtils.Serialize(queryOrderResult)));
            // Success needs both resp_code and result_code equal to "0"; the message prefers
            // result_msg and falls back to resp_msg, and the tuple's last item is 0. Any other
            // reply, including null, returns code 1 with a fixed message and no result.
            if (queryOrderResult != null && "0".Equals(queryOrderResult.resp_code) &&
                "0".Equals(queryOrderResult.result_code))
            {
                return new Tuple<bool, string, QueryOrderResult, int>(true,
                    !string.IsNullOrWhiteSpace(queryOrderResult.result_msg)
                        ? queryOrderResult.result_msg
                        : queryOrderResult.resp_msg, queryOrderResult, 0);
            }
            else
            {
                return new Tuple<bool, string, QueryOrderResult, int>(false, "查询聚好付支付发生异常", null, 1);
            }
        }
        catch (Exception ex)
        {
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(ex, "查询聚好付支付发生异常 " + ex.Message);
            // The store and worker line is logged only when ErrorPayFlag is false; the generic
            // error line above is always written.
            if (!lorraTecQueryParams.ErrorPayFlag)
            {
                DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(string.Format("门店:{0},[{1}]执行了[移动支付](聚好付支付)查询出现异常",
                    BusinessConsts.Store.Name, BusinessConsts.Worker.Name));
            }
            // A VelviNixException gives false with code 2. Any other exception, such as the
            // unknown pay type from GetPayType, returns true with code 0 and a synthetic result
            // marked LOGICALERROR whose out_trade_no is the identifier that was queried, so
            // callers must check status before treating the order as paid.
            if (ex is VelviNixException)
            {
                return new Tuple<bool, string, QueryOrderResult, int>(false, "查询聚好付支付发生异常" + ex.Message, null,
                    2);
            }
            else {
                return Tuple.Create(
                    true,
                    ex.Message,
                    new QueryOrderResult
                    {
                        resp_code = "0",
                        resp_msg = ex.Message,
                        result_code = "0",
                        status = OrderStaus.LOGICALERROR,
                        result_msg = "网络异常",
                        out_trade_no =  payCheck ? lorraTecQueryParams.PayNo : lorraTecQueryParams.TradeNo
                    },
                    0
                    
                );
            }
            
           
        }
    }

    /// <summary>
    /// 退款处理
    /// </summary>
    public static async Task<Tuple<bool, string, RefundResult>> RefundPayResult(string oldTradeNo, string refundPayNo,
        int paidAmount, string payTypeNo)
    {
        try
        {
            // Refunds and refund queries always read the configuration for the Org business type,
            // unlike QueryVelviNixResult, which uses the caller's BusType.
            const OnLinePayBusTypeEnum busTypeEnum = OnLinePayBusTypeEnum.Org;
            var result = OrderBusiness.Instance.GetPayParameter(PayParameterSignEnum.HLKPAYOFFLINE, busTypeEnum);
            if (!result.Item1)
            {
                return new Tuple<bool, string, RefundResult>(false, result.Item2, null);
            }

            var body = JsonUtils.Deserialize<Dictionary<string, object>>(result.Item3.Body);
            var merchant_code = body.ContainsKey("merchant_code") ? body["merchant_code"].ToString() : "";
            var aes_secret = body.ContainsKey("aes_secret") ? body["aes_secret"].ToString() : "";
            var rsa_privatekey = body.ContainsKey("rsa_privatekey") ? body["rsa_privatekey"].ToString() : "";
            var velviNixWay = GetPayType(payTypeNo);
            // Only the log text adds the "T" prefix; Refund receives refundPayNo as given.
            LogUtil.Info(string.Format("订单[{0}]发起聚好付支付({1})退款,退款订单ID为[{2}],退款:<{3}>分", oldTradeNo,
                velviNixWay, "T" + refundPayNo, paidAmount));
            VelviNixApi velviNixApi = new VelviNixApi(merchant_code, rsa_privatekey, aes_secret, true);
            // paidAmount is passed straight through as the refund amount, in the units the caller
            // supplied.
            RefundResult refundResult = await velviNixApi.Refund(oldTradeNo, refundPayNo, paidAmount);
            LogUtil.Info(string.Format("订单[{0}]收到聚好付支付({1})退款,退款订单ID为[{2}],退款结果:<{3}>", refundPayNo,
                velviNixWay, "T" + oldTradeNo, JsonUtils.Serialize(refundResult)));
            // Success returns an empty message with the result; a reply whose codes are not both
            // "0" returns false with the reply's result_msg appended to a fixed prefix.
            if (refundResult != null && "0".Equals(refundResult.resp_code) && "0".Equals(refundResult.result_code))
            {
                return new Tuple<bool, string, RefundResult>(true, "", refundResult);
            }
            else
            {
                return new Tuple<bool, string, RefundResult>(false,
                    "聚好付支付退款发生异常" + refundResult.result_msg, null);
            }
        }
        catch (Exception ex)
        {
            // Every exception here, whatever its type, returns false with its message appended and
            // no result.
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(ex, "聚好付支付退款发生异常");

            return new Tuple<bool, string, RefundResult>(false, "聚好付支付退款发生异常" + ex.Message, null);
        }
    }

    /// <summary>
    /// 查询退款状态
    /// </summary>
    /// <param name="out_refund_no">退款订单号</param>
    public static async Task<Tuple<bool, string, QueryRefundOrderResult, int>> QueryRefundOrder(string out_refund_no)
    {
        // 查询退款状态
        try
        {
            // An empty refund number returns code 2 without reading configuration.
            if (string.IsNullOrEmpty(out_refund_no))
            {
                return new Tuple<bool, string, QueryRefundOrderResult, int>(false, "聚好付退款查询失败,请重新尝试退款!",
                    null, 2);
            }

            const OnLinePayBusTypeEnum busTypeEnum = OnLinePayBusTypeEnum.Org;
            var result = OrderBusiness.Instance.GetPayParameter(PayParameterSignEnum.HLKPAYOFFLINE, busTypeEnum);
            if (!result.Item1)
            {
                return new Tuple<bool, string, QueryRefundOrderResult, int>(false, result.Item2, null, 1);
            }

            var body = JsonUtils.Deserialize<Dictionary<string, object>>(result.Item3.Body);
            var merchant_code = body.ContainsKey("merchant_code") ? body["merchant_code"].ToString() : "";
            var aes_secret = body.ContainsKey("aes_secret") ? body["aes_secret"].ToString() : "";
            var rsa_privatekey = body.ContainsKey("rsa_privatekey") ? body["rsa_privatekey"].ToString() : "";
            LogUtil.Info(string.Format("订单[{0}]发起聚好付退款查询", out_refund_no));
            VelviNixApi velviNixApi = new VelviNixApi(merchant_code, rsa_privatekey, aes_secret, true);
            QueryRefundOrderResult queryRefundOrderResult = await velviNixApi.QueryRefundOrder(out_refund_no);
            LogUtil.Info(string.Format("订单[{0}]收到聚好付退款查询,查询结果:<{1}>", out_refund_no,
                JsonUtils.Serialize(queryRefundOrderResult)));
            // Besides both codes being "0", the status must be REFUNDED, so a refund in any other
            // state returns false with code 1, the same as an error reply.
            if (queryRefundOrderResult != null && "0".Equals(queryRefundOrderResult.resp_code) &&
                "0".Equals(queryRefundOrderResult.result_code) &&
                queryRefundOrderResult.status == OrderStaus.REFUNDED)
            {
                return new Tuple<bool, string, QueryRefundOrderResult, int>(true,
                    !string.IsNullOrWhiteSpace(queryRefundOrderResult.result_msg)
                        ? queryRefundOrderResult.result_msg
                        : queryRefundOrderResult.resp_msg, queryRefundOrderResult, 0);
            }
            else
            {
                return new Tuple<bool, string, QueryRefundOrderResult, int>(false, "查询聚好付退款异常", null, 1);
            }
        }
        catch (Exception ex)
        {
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(ex, "查询聚好付退款发生异常 " + ex.Message);
            // Unlike QueryVelviNixResult, every exception here returns false with code 2, so no
            // synthetic success result is produced.
            return new Tuple<bool, string, QueryRefundOrderResult, int>(false, "查询聚好付退款发生异常" + ex.Message, null,
                2);
        }
    }
}
