namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 支付参数标识
    /// </summary>
    public enum PayParameterSignEnum
    {
        /// <summary>
        /// 支付宝
        /// </summary>
        alipay = 0,

        /// <summary>
        /// 微信
        /// </summary>
        wxpay = 1,

        /// <summary>
        /// 聚好付（线下扫码）
        /// </summary>
        HLKPAYOFFLINE = 2,
    }
}
