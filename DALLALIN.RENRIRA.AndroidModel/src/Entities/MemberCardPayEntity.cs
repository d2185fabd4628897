namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡支付参数
    /// </summary>
    public class MemberCardPayEntity
    {
        /// <summary>
        /// 是否编码密码
        /// </summary>
        public bool IsNoPwd { get; set; }

        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Passwd { get; set; }

        /// <summary>
        /// 积分值
        /// </summary>
        public decimal PointValue { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }
    }
}
