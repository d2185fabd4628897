namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员积分兑换结果（数值以字符串返回）
    /// </summary>
    public class MemberPointExchange
    {
        /// <summary>
        /// 兑换前余额
        /// </summary>
        public string PreTotalAmount { get; set; }

        /// <summary>
        /// 兑换后余额
        /// </summary>
        public string AftTotalAmount { get; set; }

        /// <summary>
        /// 兑换前积分
        /// </summary>
        public string PreTotalPoint { get; set; }

        /// <summary>
        /// 兑换后积分
        /// </summary>
        public string AftTotalPoint { get; set; }

        /// <summary>
        /// 应兑换金额
        /// </summary>
        public string ShouldAmount { get; set; }

        /// <summary>
        /// 应扣积分
        /// </summary>
        public string ShouldPoint { get; set; }
    }
}
