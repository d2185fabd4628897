namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 订单支付状态
    /// </summary>
    public enum OrderPaymentStatus
    {
        /// <summary>
        /// 未支付
        /// </summary>
        未支付 = 0,

        /// <summary>
        /// 未支付
        /// </summary>
        NoPaying = 0,
    }
}
