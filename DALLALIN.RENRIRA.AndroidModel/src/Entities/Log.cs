using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 操作日志（pos_log）
    /// </summary>
    [Table("pos_log")]
    public class Log : BaseEntity
    {
        /// <summary>
        /// 服务端编号
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// 上传错误
        /// </summary>
        public int UploadErrors { get; set; }

        /// <summary>
        /// 上传消息
        /// </summary>
        public string UploadMessage { get; set; }

        /// <summary>
        /// 上传状态
        /// </summary>
        public int UploadStatus { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 收银机编码
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 日志行为
        /// </summary>
        public LogAction Action { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public ModuleKeyCode Module { get; set; }

        /// <summary>
        /// 日志内容
        /// </summary>
        public string LogInfo { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 授权人编码
        /// </summary>
        public string AuthNo { get; set; }

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateDate { get; set; }
    }
}
