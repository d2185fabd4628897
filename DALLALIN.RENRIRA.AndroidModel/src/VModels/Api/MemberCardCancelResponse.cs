namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 退卡结果
    /// </summary>
    public class MemberCardCancelResponse
    {

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 退卡前储值总额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 退卡扣费
        /// </summary>
        public decimal DeductionFee { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { get; set; }
    }
}
