namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值请求
    /// </summary>
    public class MemberCardRechargeRequest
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
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 免费标识
        /// </summary>
        public int FreeFlag { get; set; }

        /// <summary>
        /// 赠品金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 赠品积分
        /// </summary>
        public decimal GiftPoint { get; set; }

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
        /// 销售编码
        /// </summary>
        public string SalesCode { get; set; }

        /// <summary>
        /// 销售名称
        /// </summary>
        public string SalesName { get; set; }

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
