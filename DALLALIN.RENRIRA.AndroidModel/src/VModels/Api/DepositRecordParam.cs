namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存记录查询参数
    /// </summary>
    public class DepositRecordParam
    {
        /// <summary>
        /// 寄存类型
        /// </summary>
        public string DepositType { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 页数量
        /// </summary>
        public string PageNumber { get; set; }

        /// <summary>
        /// 页大小
        /// </summary>
        public string PageSize { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 门店区域编号
        /// </summary>
        public string StoreAreaId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }
    }
}
