using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 储值卡支付结果
	/// </summary>
	public class CardPayResultVModel : OnlinePayResultVModel
	{
		/// <summary>
		/// 储值卡支付结果
		/// </summary>
		public MemberTradePayResponse CardPayResponse { get; set; }
	}
}
