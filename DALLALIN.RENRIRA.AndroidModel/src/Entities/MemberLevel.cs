using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员等级（pos_member_level）
    /// </summary>
    [Table("pos_member_level")]
    public class MemberLevel : BaseEntity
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
        /// 分类优惠列表
        /// </summary>
        [Ignore]
        public List<MemberLevelCategoryDiscount> CategoryDiscountList { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
