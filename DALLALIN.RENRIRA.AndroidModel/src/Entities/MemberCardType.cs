using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡类型（pos_member_card_type）
    /// </summary>
    [Table("pos_member_card_type")]
    public class MemberCardType : BaseEntity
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
        /// 编码
        /// </summary>
        public string No { get; set; }
    }
}
