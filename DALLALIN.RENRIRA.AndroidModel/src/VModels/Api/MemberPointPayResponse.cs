namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分支付结果
    /// </summary>
    public class MemberPointPayResponse
    {
        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 支付凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 使用的积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 抵扣金额（元）
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 支付前积分
        /// </summary>
        public decimal PrePoint { get; set; }

        /// <summary>
        /// 支付后积分
        /// </summary>
        public decimal AftPoint { get; set; }
    }
}
