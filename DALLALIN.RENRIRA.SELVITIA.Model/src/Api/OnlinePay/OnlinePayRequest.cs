/*
 * Parameters for a scan-to-pay request, from merchant code and business type to trade number,
 * amount, auth code and title, with a self-check that reports the first missing or invalid field
 * as a message.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay
{
    /// <summary>
    /// 联动扫码支付的请求参数
    /// </summary>
    public class OnlinePayRequest
    {
        /// <summary>
        /// 聚合扫码商户编号
        /// </summary>
        public string LORRATECMerchantCode { get; set; }

        /// <summary>
        /// 支付业务类型
        /// </summary>
        public PayBusType BusType { get; set; }

        /// <summary>
        /// 业务参数（前端结算发起时，传输支付编号）
        /// </summary>
        public string BusParam { get; set; }

        /// <summary>
        /// 销售单编号
        /// </summary>
        public string BatchId { get; set; }

        /// <summary>
        /// 支付交易编号
        /// </summary>
        public string PayTradeNo { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmount { get; set; }

        /// <summary>
        /// 授权码（条码）
        /// </summary>
        public string AuthCode { get; set; }

        /// <summary>
        /// 支付标题
        /// </summary>
        public string PayBody { get; set; }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, returning its message; an
        /// empty string means every check passed. LORRATECMerchantCode, BusType and BatchId are not
        /// checked. Example: with BusParam set and PayTradeNo empty the result is 支付编号不能为空, and
        /// PayAmount is never looked at.
        /// </summary>
        public string GetDataErrorMsg()
        {
            if (BusParam.IsNullOrEmpty())
                return "业务参数不能为空";
            if (PayTradeNo.IsNullOrEmpty())
                return "支付编号不能为空";
            // Zero is rejected as well as negative amounts.
            if (PayAmount <= 0)
                return "支付金额不能小于0";
            if (AuthCode.IsNullOrEmpty())
                return "支付款码不能为空";
            if (PayBody.IsNullOrEmpty())
                return "支付项目不能为空";
            return string.Empty;
        }
    }
}
