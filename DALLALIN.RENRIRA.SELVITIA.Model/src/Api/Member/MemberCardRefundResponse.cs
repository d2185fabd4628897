namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// Refund result; the refund is the regular balance less the cancellation fee.
    /// </summary>
    public class MemberCardRefundResponse
    {
        /// <summary>
        /// 科目编号（退款方式）
        /// </summary>
        public string subjectId { get; set; }

        /// <summary>
        /// 储值总额
        /// </summary>
        public decimal totalAmount { get; set; }

        /// <summary>
        /// 常规金额
        /// </summary>
        public decimal globalAmount { get; set; }

        /// <summary>
        /// 销户手续费
        /// </summary>
        public decimal deductitonFee { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal refundAmount { get; set; }
    }
}
