namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡支付参数
    /// </summary>
    public class GiftCardPayEntity
    {
        /// <summary>
        /// 是否编码密码
        /// </summary>
        public bool IsNoPwd { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Passwd { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }
    }
}
