namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 零钱充值请求
    /// </summary>
    public class MemberSmallRechargeRequest
    {
        /// <summary>
        /// 实际金额
        /// </summary>
        public decimal ActualAmount { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 赠品金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 支付类型名称
        /// </summary>
        public string PayTypeName { get; set; }

        /// <summary>
        /// 支付类型编码
        /// </summary>
        public string PayTypeNo { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal RechargeAmount { get; set; }

        /// <summary>
        /// 方案明细编号
        /// </summary>
        public string SchemeDetailId { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        public string SchemeId { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }
    }
}
