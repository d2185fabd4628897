using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 日志参数
	/// </summary>
	public class LogVModel
	{
        /// <summary>
        /// 日志行为
        /// </summary>
        public LogAction Action { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public ModuleKeyCode Module { get; set; }

        /// <summary>
        /// 日志记录
        /// </summary>
        public string LogInfo { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 授权号
        /// </summary>
        public string AuthNo { get; set; } = string.Empty;

        /// <summary>
        /// 交易号
        /// </summary>
        public string TradeNo { get; set; } = string.Empty;

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductNo { get; set; } = string.Empty;

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; } = string.Empty;

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; } = string.Empty;

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; } = string.Empty;
    }
}
