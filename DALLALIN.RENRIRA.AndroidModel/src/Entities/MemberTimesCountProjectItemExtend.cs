namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员计次项目（带剩余次数）
    /// </summary>
    public class MemberTimesCountProjectItemExtend
    {

        /// <summary>
        /// 计次项目
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ProjectNo { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 剩余次数
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 单次价格（退次按此退款）
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 有效期至
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 本次消费次数（界面填写）
        /// </summary>
        public int ConsumeQuantity { get; set; }

        /// <summary>
        /// 本次退次次数（界面填写）
        /// </summary>
        public int RefundQuantity { get; set; }
    }
}
