namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 称重取整方式
    /// </summary>
    public enum WeightRoundTypeEnum
    {
        /// <summary>
        /// 不取整
        /// </summary>
        None = 0,
        /// <summary>
        /// 按金额改单价（重量不变）
        /// </summary>
        Price = 1,
        /// <summary>
        /// 按金额改重量（单价不变）
        /// </summary>
        Weight = 2,
    }
}
