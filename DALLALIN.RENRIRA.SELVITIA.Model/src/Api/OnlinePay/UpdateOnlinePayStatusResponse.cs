using DALLALIN.RENRIRA.SELVITIA.Model.Enums;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay
{
    /// <summary>
    /// 更新扫码支付状态响应结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UpdateOnlinePayStatusResponse<T> where T : class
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
        /// 支付交易编号
        /// </summary>
        public string PayTradeNo { get; set; }

        /// <summary>
        /// 业务数据
        /// </summary>
        public T BusResult { get; set; }

        /// <summary>
        /// 是否支付成功
        /// </summary>
        public bool IsPaySuccess { get; set; }

        /// <summary>
        /// 支付失败原因
        /// </summary>
        public string PayErrMsg { get; set; }

        /// <summary>
        /// 是否业务操作成功
        /// </summary>
        public bool IsBusSuccess { get; set; }

        /// <summary>
        /// 业务失败原因
        /// </summary>
        public string BusErrMsg { get; set; }

        /// <summary>
        /// 任务是否结束
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg
        {
            // The payment error takes precedence; the business error is reported only after
            // payment succeeded.
            get
            {
                if (!IsPaySuccess)
                    return PayErrMsg;

                if (!IsBusSuccess)
                    return BusErrMsg;

                // Empty means both payment and business steps succeeded.
                return string.Empty;
            }
        }
    }
}
