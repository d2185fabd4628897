
namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-支付方式
    /// </summary>
    public class BusinessDayReportPayItem
    {
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayModeNo { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayModeName { get; set; }

        /// <summary>
        /// 笔数
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
