namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡
    /// </summary>
    public class MemberCard
    {
        /// <summary>
        /// 卡编码
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 卡面编码
        /// </summary>
        public string CardFaceNo { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }
    }
}
