namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员
    /// </summary>
    public class Member
    {
        /// <summary>
        /// 判断卡类型
        /// </summary>
        public int JudgeCardType { get; set; }

        /// <summary>
        /// 会员等级
        /// </summary>
        public MemberLevel MemberLevel { get; set; }

        /// <summary>
        /// 会员等级编码
        /// </summary>
        public string MemberLevelNo { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string MemberType { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 付费会员结束日期文本
        /// </summary>
        public string PlusEndDateStr { get; set; }

        /// <summary>
        /// 零找零金额
        /// </summary>
        public decimal SmallChangeAmount { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 卡列表
        /// </summary>
        public List<MemberCard> CardList { get; set; }

        /// <summary>
        /// 默认卡
        /// </summary>
        public MemberCard DefaultCard { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }
    }
}
