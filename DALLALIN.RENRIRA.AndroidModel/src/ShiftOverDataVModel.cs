using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 交班数据集
	/// </summary>
	public class ShiftOverDataVModel
	{
		/// <summary>
		/// 交班记录
		/// </summary>
		public ShiftLog Shift { get; set; }

		/// <summary>
		/// 交班记录详情
		/// </summary>
		public List<ShiftOverTicketPay> ShiftPays { get; set; }
	}
}
