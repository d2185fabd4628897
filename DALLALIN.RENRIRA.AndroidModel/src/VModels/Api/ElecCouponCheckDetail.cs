namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 电子券核销明细
    /// </summary>
    public class ElecCouponCheckDetail
    {
        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券号
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 面额
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 本单抵扣金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
