using Newtonsoft.Json;
using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 会员卡退货参数
	/// </summary>
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class MemberCardRefundParam : BaseRefundParameter
	{
		/// <summary>
		/// 返还积分
		/// </summary>
		[JsonProperty(PropertyName = "pointValue")]
		public int PointValue { get; set; }
	}
}
