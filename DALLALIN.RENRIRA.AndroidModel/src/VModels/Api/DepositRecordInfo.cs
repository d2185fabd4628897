namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存记录
    /// </summary>
    public class DepositRecordInfo
    {
        /// <summary>
        /// 寄存单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 消费单号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 寄存门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 寄存门店
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 操作人编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 寄存时间
        /// </summary>
        public string SetDate { get; set; }

        /// <summary>
        /// 寄存数量
        /// </summary>
        public decimal DepositQuantity { get; set; }

        /// <summary>
        /// 已取数量
        /// </summary>
        public decimal ReceiveQuantity { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal ResidueQuantity { get; set; }

        /// <summary>
        /// 状态：0未取 1部分取货 2已取完
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 寄存明细
        /// </summary>
        public List<DepositRecordDetail> Items { get; set; }
    }
}
