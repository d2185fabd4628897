namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 系统全局配置编码
    /// </summary>
    public static class SystemGlobalConfigCodeEnums
    {
        /// <summary>
        /// 读卡器启用
        /// </summary>
        public const string cardreadEnable = "cardreadEnable";

        /// <summary>
        /// 读卡器参数
        /// </summary>
        public const string cardreadParameter = "cardreadParameter";
    }
}
