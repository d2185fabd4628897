namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// AI识别接口类型
    /// </summary>
    public enum AIApiType
    {
        /// <summary>
        /// 未启用
        /// </summary>
        Empty = 0,

        /// <summary>
        /// 商景万
        /// </summary>
        ShangJingWan = 1,
    }
}
