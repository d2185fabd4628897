namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 文件类型
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// 文件
        /// </summary>
        File = 0,

        /// <summary>
        /// 目录
        /// </summary>
        Explore = 1,
    }
}
