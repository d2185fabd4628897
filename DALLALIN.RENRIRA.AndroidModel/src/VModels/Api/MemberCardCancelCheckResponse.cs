namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 退卡检查结果
    /// </summary>
    public class MemberCardCancelCheckResponse
    {

        /// <summary>
        /// 是否允许退卡（1是，0否）
        /// </summary>
        public int IsCancel { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 储值总额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 赠送金额（退卡不退）
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 退卡扣费
        /// </summary>
        public decimal DeductionAmount { get; set; }

        /// <summary>
        /// 退款金额：储值总额-赠送金额-退卡扣费
        /// </summary>
        public decimal RefundAmount { get; set; }
    }
}
