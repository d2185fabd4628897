using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 交易支付流水
    /// </summary>
    public class ReportPayFlowTradeData
    {
        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 订单状态（销售或退货）
        /// </summary>
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// 收银员
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 营业员
        /// </summary>
        public string SalesName { get; set; }

        /// <summary>
        /// 会员
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 会员手机号
        /// </summary>
        public string MemberMobileNo { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayModeNo { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayModeName { get; set; }

        /// <summary>
        /// 支付金额（退货为负）
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 支付单号
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 支付凭证号
        /// </summary>
        public string VoucherNo { get; set; }
    }
}
