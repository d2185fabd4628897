namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 计次充值结果
    /// </summary>
    public class MemberRechargeTimesResponse
    {

        /// <summary>
        /// 交易编号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 计次项目
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 充值次数
        /// </summary>
        public decimal RechargeQuantity { get; set; }

        /// <summary>
        /// 赠送次数
        /// </summary>
        public decimal GiftQuantity { get; set; }

        /// <summary>
        /// 充值后剩余次数
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 有效期至
        /// </summary>
        public string EndDate { get; set; }
    }
}
