namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 电子券
    /// </summary>
    public class ElecCoupon
    {
        /// <summary>
        /// 券编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 券号（票码）
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属会员
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 面额
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 满多少可用（0不限）
        /// </summary>
        public decimal LeastCost { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 状态：1未使用，2已使用
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 已选择
        /// </summary>
        public bool Selected { get; set; }
    }
}
