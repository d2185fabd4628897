using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 操作日志明细
    /// </summary>
    public class ReportOperationLogSummaryDetail
    {
        /// <summary>
        /// 操作员编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public ModuleKeyCode Module { get; set; }

        /// <summary>
        /// 操作
        /// </summary>
        public LogAction Action { get; set; }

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
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string CreateDate { get; set; }
    }
}
