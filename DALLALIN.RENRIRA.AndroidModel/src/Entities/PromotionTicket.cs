using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销单据（pos_promotion_ticket）
    /// </summary>
    [Table("pos_promotion_ticket")]
    public class PromotionTicket : BaseEntity
    {
        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 会员等级
        /// </summary>
        public string MemberLevel { get; set; }

        /// <summary>
        /// 仅会员标识
        /// </summary>
        public int OnlyMemberFlag { get; set; }

        /// <summary>
        /// 档期序列号
        /// </summary>
        public string ScheduleSn { get; set; }

        /// <summary>
        /// 范围类型
        /// </summary>
        public string ScopeType { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 有效月
        /// </summary>
        public string ValidMonth { get; set; }

        /// <summary>
        /// 有效星期
        /// </summary>
        public string ValidWeek { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 天类型
        /// </summary>
        public string DayType { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 方式
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// 档期编号
        /// </summary>
        public string ScheduleId { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 有效日期说明
        /// </summary>
        public string ValidDateDesc { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
    }
}
