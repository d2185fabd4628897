using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 会话类型
    /// </summary>
	[Serializable]
	public class SessionVModel
	{
		/// <summary>
		/// 租户编号
		/// </summary>
		public string TenantId { get; set; }

		/// <summary>
		/// 门店编号
		/// </summary>
		public string StoreId { get; set; }

		/// <summary>
		/// 用户号
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// 登陆时间
		/// </summary>
		public DateTime LoginTime { get; set; }
	}
}
