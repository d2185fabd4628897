namespace DALLALIN.RENRIRA.SELVITIA.Common.Configs
{
    /// <summary>
    /// Key names for saved preferences; changing one stops previously saved values from being
    /// found.
    /// </summary>
    public static class PersistenceCosnts
    {
        /// <summary>
        /// 用户登录记录
        /// </summary>
        public const string LoginUser = "LoginUser";
        /// <summary>
        /// 自定义菜单配置
        /// </summary>
        public const string CustomMenu = "CustomMenu";

        /// <summary>
        /// 上传日志配置
        /// </summary>
        public const string UploadLog = "UploadLog";
    }
}
