namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分支付退款结果
    /// </summary>
    public class MemberPointPayRefundResponse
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
        /// 退回的积分
        /// </summary>
        public decimal RefundPoint { get; set; }

        /// <summary>
        /// 退款后积分
        /// </summary>
        public decimal AftPoint { get; set; }
    }
}
