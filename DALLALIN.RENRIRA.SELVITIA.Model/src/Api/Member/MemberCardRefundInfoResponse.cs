namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// Cancellation preview: deductionAmount is derived from debitValue against the regular
    /// balance, and the refund is the regular balance minus it.
    /// </summary>
    public class MemberCardRefundInfoResponse
    {
        /// <summary>
        /// 是否允许销户 1:是 0：否
        /// </summary>
        public int isCancel { get; set; }

        /// <summary>
        /// 销户扣费类型 1：比率 2：金额
        /// </summary>
        public int debitType { get; set; }

        /// <summary>
        /// 销户扣费值
        /// </summary>
        public decimal debitValue { get; set; }

        /// <summary>
        /// 常规金额
        /// </summary>
        public decimal globalAmount { get; set; }

        /// <summary>
        /// 扣款金额（value:debitValue=deductionAmount:global）
        /// </summary>
        public decimal deductionAmount { get; set; }

        /// <summary>
        /// 退款（触发销户）：global-deductionAmount
        /// </summary>
        public decimal refundAmount { get; set; }
    }
}
