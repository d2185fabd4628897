using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 支付结果
	/// </summary>
	public class PayResultVModel
    {
		/// <summary>
		/// 状态
		/// </summary>
		public VelviNix.OrderStaus Status { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public PayMode PayMode { get; set; }

        /// <summary>
        /// 支付反馈信息
        /// </summary>
        public string PayMsg { get; set; }

        /// <summary>
        /// 支付完成时间
        /// </summary>
        public DateTime PayTime { get; set; }

        /// <summary>
        /// 在线支付流水编号
        /// </summary>
        public string OnlinePayLogId { get; set; }

        /// <summary>
        /// 业务单号
        /// </summary>
        public string BusNo { get; set; }

        /// <summary>
        /// 支付单号
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmount { get; set; }
    }

	/// <summary>
	/// 在线支付结果
	/// </summary>
	public class OnlinePayResultVModel : PayResultVModel
	{
		/// <summary>
		/// 业务执行成功（支付完成）
		/// </summary>
		public bool BusinessSuccessful { get; set; }

		/// <summary>
		/// 是否需要查询
		/// </summary>
		public bool IsNeedQuery { get; set; }

		/// <summary>
		/// 线上支付单号
		/// </summary>
		public string ThirdPayNo { get; set; }
	}
}
