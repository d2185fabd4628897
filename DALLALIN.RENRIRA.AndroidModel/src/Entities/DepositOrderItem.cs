namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 寄存单明细
    /// </summary>
    public class DepositOrderItem
    {
        /// <summary>
        /// 客户端订单编号
        /// </summary>
        public string ClientOrderId { get; set; }

        /// <summary>
        /// 客户端交易编码
        /// </summary>
        public string ClientTradeNo { get; set; }

        /// <summary>
        /// 寄存编码
        /// </summary>
        public string DepositNo { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public string HappendTime { get; set; }

        /// <summary>
        /// 员工名称
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 寄存数量
        /// </summary>
        public decimal DepositQuantity { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 收货数量
        /// </summary>
        public decimal ReceiveQuantity { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 员工编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }
    }
}
