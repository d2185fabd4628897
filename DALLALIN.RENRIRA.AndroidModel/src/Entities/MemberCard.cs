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

        /// <summary>
        /// 卡类型
        /// </summary>
        public string CardTypeId { get; set; }

        /// <summary>
        /// 卡类型名称
        /// </summary>
        public string CardTypeName { get; set; }

        /// <summary>
        /// 卡状态（0正常，1挂失，2已退卡）
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 赠送金额（余额中赠送的部分）
        /// </summary>
        public decimal GiftAmount { get; set; }
    }
}
