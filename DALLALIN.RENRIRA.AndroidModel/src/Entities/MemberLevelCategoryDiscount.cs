using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员等级分类折扣（pos_member_level_category_discount）
    /// </summary>
    [Table("pos_member_level_category_discount")]
    public class MemberLevelCategoryDiscount : BaseEntity
    {
        /// <summary>
        /// 等级编号
        /// </summary>
        public string LevelId { get; set; }
    }
}
