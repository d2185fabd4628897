namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收款语音类型
    /// </summary>
    public enum ReceiveMoneyTypeEnum
    {
        /// <summary>
        /// 支付宝
        /// </summary>
        ALIPAY = 0,

        /// <summary>
        /// 微信
        /// </summary>
        WECHAT = 1,

        /// <summary>
        /// 银联
        /// </summary>
        UNIONPAY = 2,

        /// <summary>
        /// 翼支付
        /// </summary>
        BESTPAY = 3,

        /// <summary>
        /// 数字人民币
        /// </summary>
        ELECTRONIC_CURRENCY = 4,
    }
}
