namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 充值、售卡类单据的支付明细
    /// </summary>
    public class RechargeOrderPay : BaseEntity
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 支付凭证
        /// </summary>
        public string VoucherNo { get; set; }
    }
}
