namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 批次库存标识
    /// </summary>
    public enum BatchStockFlagEnum
    {
        /// <summary>
        /// 启用批次
        /// </summary>
        On = 1
    }
}
