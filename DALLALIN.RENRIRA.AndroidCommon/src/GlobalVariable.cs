namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public static class GlobalVariable
    {
        /// <summary>
        /// 是否启用库存控制
        /// </summary>
        public static bool OpenStockFlag { get; set; } = false;
    }
}
