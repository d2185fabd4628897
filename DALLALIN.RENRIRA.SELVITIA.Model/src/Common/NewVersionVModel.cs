namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    /// <summary>
    /// Update check result. Note that hasNew uses 0 to mean a new version exists and 1 to mean
    /// none, the reverse of forceUpload, where 1 means yes.
    /// </summary>
    public class NewVersionVModel
    {
        /// <summary>
        /// 有新版本0有1没有
        /// </summary>
        public int hasNew { get; set; }
        /// <summary>
        /// 当前
        /// </summary>
        public string currentVersionNum { get; set; }
        /// <summary>
        /// 新版本
        /// </summary>
        public string newVersionNum { get; set; }
        /// <summary>
        /// 强制升级0 no1yes
        /// </summary>
        public int forceUpload { get; set; }
        /// <summary>
        /// 升级日志
        /// </summary>
        public string uploadLog { get; set; }
        /// <summary>
        /// 下载地址
        /// </summary>
        public string downloadUrl { get; set; }
    }
}
