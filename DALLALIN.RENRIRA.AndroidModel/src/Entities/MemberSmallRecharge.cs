namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员小额充值方案（结账时卡余额不足的充值）
    /// </summary>
    public class MemberSmallRecharge
    {
        /// <summary>
        /// 充值方案编号
        /// </summary>
        public string SchemeId { get; set; }

        /// <summary>
        /// 方案档位编号
        /// </summary>
        public string SchemeDetailId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal RechargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }
    }
}
