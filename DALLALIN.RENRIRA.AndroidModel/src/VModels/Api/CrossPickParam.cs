namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 跨店取货查询参数
    /// </summary>
    public class CrossPickParam
    {
        /// <summary>
        /// D门店编号
        /// </summary>
        public string DStoreId { get; set; }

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
        /// P门店编号
        /// </summary>
        public string PStoreId { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 页签标识
        /// </summary>
        public string TabSign { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }
    }
}
