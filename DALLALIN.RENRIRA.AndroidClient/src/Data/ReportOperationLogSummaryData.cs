using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 操作日志汇总
    /// </summary>
    public class ReportOperationLogSummaryData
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
        /// 次数
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
