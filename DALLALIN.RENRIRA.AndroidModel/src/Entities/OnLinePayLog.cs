using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付流水（pos_online_pay_log）
    /// </summary>
    [Table("pos_online_pay_log")]
    public class OnLinePayLog : BaseEntity
    {
        /// <summary>
        /// 支付单号
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayTypeNo { get; set; }

        /// <summary>
        /// 支付状态：1已支付，0已撤销
        /// </summary>
        public int PayStatus { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public OnLinePayBusTypeEnum BusType { get; set; }

        /// <summary>
        /// 业务单号（订单交易号）
        /// </summary>
        public string BusNo { get; set; }

        /// <summary>
        /// 支付金额（元）
        /// </summary>
        public decimal PayAmount { get; set; }

        /// <summary>
        /// 付款码
        /// </summary>
        public string AuthCode { get; set; }

        /// <summary>
        /// 支付平台的支付状态（支付中的为待查的支付）
        /// </summary>
        public VelviNix.OrderStaus Status { get; set; }

        /// <summary>
        /// 支付平台的答复
        /// </summary>
        public string PayMsg { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public string PayTime { get; set; }

        /// <summary>
        /// 结账人（收银员编码）
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 支付凭证号
        /// </summary>
        public string VoucherNo { get; set; }

        /// <summary>
        /// 引用状态：订单已引用此支付
        /// </summary>
        public OnlinePayQuoteStatusEnum QuoteStatus { get; set; }

        /// <summary>
        /// 引用的订单交易号
        /// </summary>
        public string QuoteTradeNo { get; set; }

        /// <summary>
        /// 引用的支付单号
        /// </summary>
        public string QuotePayNo { get; set; }
    }
}
