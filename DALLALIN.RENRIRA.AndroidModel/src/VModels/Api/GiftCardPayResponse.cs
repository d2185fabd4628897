namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡支付结果
    /// </summary>
    public class GiftCardPayResponse
    {
        /// <summary>
        /// 交易类型：售卡、支付
        /// </summary>
        public string TradeType { get; set; }

        /// <summary>
        /// 单据编号（交易号）
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 多支付编号
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 支付凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 卡面号
        /// </summary>
        public string SurfaceNo { get; set; }

        /// <summary>
        /// 金额（支付金额、售卡实收）
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 支付前余额
        /// </summary>
        public decimal PreAmount { get; set; }

        /// <summary>
        /// 支付后余额（售卡为卡面额）
        /// </summary>
        public decimal AftAmount { get; set; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 收银员
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string TradeTime { get; set; }

        /// <summary>
        /// 查到的礼品卡交易（按交易号或凭证号；都不带时为本店的全部），最新的在前
        /// </summary>
        public List<GiftCardPayResponse> Trades { get; set; }
    }
}
