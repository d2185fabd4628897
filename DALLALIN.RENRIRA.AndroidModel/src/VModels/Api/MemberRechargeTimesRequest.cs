namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 计次充值请求
    /// </summary>
    public class MemberRechargeTimesRequest
    {
        /// <summary>
        /// 实际金额
        /// </summary>
        public decimal ActualAmount { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 免费标识
        /// </summary>
        public int FreeFlag { get; set; }

        /// <summary>
        /// 赠品数量
        /// </summary>
        public decimal GiftQuantity { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 支付类型名称
        /// </summary>
        public string PayTypeName { get; set; }

        /// <summary>
        /// 支付类型编码
        /// </summary>
        public string PayTypeNo { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// 项目价格
        /// </summary>
        public decimal ProjectPrice { get; set; }

        /// <summary>
        /// 充值数量
        /// </summary>
        public decimal RechargeQuantity { get; set; }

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

        /// <summary>
        /// 有效天数
        /// </summary>
        public string ValiditeDays { get; set; }
    }
}
