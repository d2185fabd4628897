namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 零钱退款结果
    /// </summary>
    public class MemberSmallChangeRefundResponse
    {
        /// <summary>
        /// 退款凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 退回的零钱
        /// </summary>
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// 退款后零钱余额
        /// </summary>
        public decimal AftAmount { get; set; }
    }
}
