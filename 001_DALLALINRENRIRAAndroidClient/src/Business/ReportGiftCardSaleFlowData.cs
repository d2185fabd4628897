namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 购物卡售卡流水
    /// </summary>
    public class ReportGiftCardSaleFlowData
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
        /// 金额
        /// </summary>
        public decimal PayAmount { get; set; }

        /// <summary>
        /// 卡余额（支付后）
        /// </summary>
        public decimal TotalAmount { get; set; }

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
    }
}
