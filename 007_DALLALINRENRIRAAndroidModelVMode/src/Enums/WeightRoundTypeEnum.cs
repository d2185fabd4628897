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
    }
}
