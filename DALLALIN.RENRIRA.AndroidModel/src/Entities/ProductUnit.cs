using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品单位（pos_product_unit）
    /// </summary>
    [Table("pos_product_unit")]
    public class ProductUnit : BaseEntity
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }
    }
}
