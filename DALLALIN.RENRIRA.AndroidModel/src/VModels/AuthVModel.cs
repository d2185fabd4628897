namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 授权结果：授权人与授权的业务
    /// </summary>
    public class AuthVModel
    {
        /// <summary>
        /// 授权人编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 授权人工号
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 授权人姓名
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 授权的业务
        /// </summary>
        public ModuleKeyCode KeyCode { get; set; }

        /// <summary>
        /// 授权的权限编码
        /// </summary>
        public string PermissionCode { get; set; }
    }
}
