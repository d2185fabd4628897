namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 二维码信息
	/// </summary>
	public class QrCodeVModel
	{
        /// <summary>
        /// 开头标识
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public string TenantCode { get; set; }

        /// <summary>
        /// 码类型 auth授权和维护二维码 worker完成登陆二维码
        /// </summary>
        public string QrType { get; set; }

        /// <summary>
        /// 员工长编号
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 员工
        /// </summary>
        public Worker Worker { get; set; }

        /// <summary>
        /// 是否为员工码
        /// </summary>
        public bool IsWorkerCode { get { return QrType == "worker"; } }

        /// <summary>
        /// 是否为维护码
        /// </summary>
        public bool IsAuthCode { get { return QrType == "auth"; } }
    }
}
