namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 登录参数
    /// </summary>
    public class SystemLoginParam
    {
        /// <summary>
        /// 出时间
        /// </summary>
        public string OutTime { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 登录时间
        /// </summary>
        public string LoginTime { get; set; }
    }
}
