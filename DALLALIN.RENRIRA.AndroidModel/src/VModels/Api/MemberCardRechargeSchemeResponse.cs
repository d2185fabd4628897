namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值方案
    /// </summary>
    public class MemberCardRechargeSchemeResponse
    {
        /// <summary>
        /// 是否免费充值
        /// </summary>
        public bool isFreeRecharge { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 最小充值金额
        /// </summary>
        public decimal minAmount { get; set; }

        /// <summary>
        /// 最大充值金额（0不限）
        /// </summary>
        public decimal maxAmount { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// 充值赠送明细（按起始金额）
        /// </summary>
        public List<MemberCardRechargeSchemeDetail> detailList { get; set; }
    }

    /// <summary>
    /// 充值方案明细：充值金额达到起始金额时的赠送
    /// </summary>
    public class MemberCardRechargeSchemeDetail
    {
        /// <summary>
        /// 起始金额（含）
        /// </summary>
        public decimal startAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giftAmountValue { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal giftPointValue { get; set; }
    }
}
