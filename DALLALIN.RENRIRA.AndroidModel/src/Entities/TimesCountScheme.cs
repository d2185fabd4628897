namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 计次充值方案
    /// </summary>
    public class TimesCountScheme
    {

        /// <summary>
        /// 方案编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 计次项目
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// 充值次数
        /// </summary>
        public int RechargeQuantity { get; set; }

        /// <summary>
        /// 赠送次数
        /// </summary>
        public int GiftQuantity { get; set; }

        /// <summary>
        /// 方案金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 有效天数（0不限）
        /// </summary>
        public int ValidDays { get; set; }

        /// <summary>
        /// 免费充值（1是）
        /// </summary>
        public int FreeFlag { get; set; }
    }
}
