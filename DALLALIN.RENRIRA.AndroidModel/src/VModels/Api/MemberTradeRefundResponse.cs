namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡退款结果（金额为元）
    /// </summary>
    public class MemberTradeRefundResponse
    {
        /// <summary>
        /// 退款交易号
        /// </summary>
        public string RefundTradeNo { get; set; }

        /// <summary>
        /// 退款凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// 退款后卡余额
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 退款后积分
        /// </summary>
        public decimal AftPoint { get; set; }
    }
}
