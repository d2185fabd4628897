namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 全局配置键
    /// </summary>
    public static class GlobalConfigConstants
    {
        /// <summary>
        /// 客显启用
        /// </summary>
        public const string GUESTSHOW_ENABLE = "guestshowEnable";
    }
}
