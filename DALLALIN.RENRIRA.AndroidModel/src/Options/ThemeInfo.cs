namespace DALLALIN.RENRIRA.AndroidModel.Options
{
    /// <summary>
    /// 主题
    /// </summary>
    public class ThemeInfo
    {
        /// <summary>
        /// 主题目录名称
        /// </summary>
        public string ThemeFolderName { get; set; }
    }
}
