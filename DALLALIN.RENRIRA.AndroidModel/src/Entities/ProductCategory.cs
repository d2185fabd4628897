using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品分类（pos_product_category）
    /// </summary>
    [Table("pos_product_category")]
    public class ProductCategory : BaseEntity
    {
        /// <summary>
        /// 分类编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 上级分类编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 分类路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }
    }
}
