namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// Carries the log id plus the trade and pay numbers of an online payment.
	/// </summary>
	public class OnlinePayQuoteVModel
	{
		/// <summary>
		/// 在线支付流水编号
		/// </summary>
		public string OnlinePayLogId { get; set; }

		/// <summary>
		/// 支付交易号
		/// </summary>
		public string QuoteTradeNo { get; set; }

		/// <summary>
		/// 支付单号
		/// </summary>
		public string QuotePayNo { get; set; }
	}
}
