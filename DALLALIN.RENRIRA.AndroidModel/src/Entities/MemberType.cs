using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员类型（pos_member_type）
    /// </summary>
    [Table("pos_member_type")]
    public class MemberType : BaseEntity
    {
        /// <summary>
        /// 类型编号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }
    }
}
