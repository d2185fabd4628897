namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付流水引用状态
    /// </summary>
    public enum OnlinePayQuoteStatusEnum
    {
        /// <summary>
        /// 未引用
        /// </summary>
        UnQuoted = 0,

        /// <summary>
        /// 已引用
        /// </summary>
        Quoted = 1,
    }
}
