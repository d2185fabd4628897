using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员标签（pos_member_tag）
    /// </summary>
    [Table("pos_member_tag")]
    public class MemberTag : BaseEntity
    {
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public int Enable { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 标签分组
        /// </summary>
        public string GroupId { get; set; }
    }
}
