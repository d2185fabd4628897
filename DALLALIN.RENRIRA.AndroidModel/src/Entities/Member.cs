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

        /// <summary>
        /// 积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 性别（0未知，1男，2女）
        /// </summary>
        public int Sex { get; set; }

        /// <summary>
        /// 生日（yyyy-MM-dd）
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// 生日历法（0公历，1农历）
        /// </summary>
        public int CalendarType { get; set; }

        /// <summary>
        /// 证件类型
        /// </summary>
        public string CertificateType { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string CertificateNo { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 会员状态（0正常，1停用，2已退会）
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 开卡门店
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 业务员编码
        /// </summary>
        public string SalesCode { get; set; }

        /// <summary>
        /// 业务员名称
        /// </summary>
        public string SalesName { get; set; }

        /// <summary>
        /// 开卡日期
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 开卡卡号（开卡、发卡时提交）
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 开卡卡类型（开卡、发卡时提交）
        /// </summary>
        public string CardTypeId { get; set; }

        /// <summary>
        /// 会员密码（开卡时提交，查询不返回）
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 会员标签
        /// </summary>
        public List<string> TagIds { get; set; }
    }
}
