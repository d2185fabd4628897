namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 扫码支付通道
    /// </summary>
    public enum PayChannelEnum
    {
        /// <summary>
        /// 未知
        /// </summary>
        None = 0,
    }
}
