using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品关系：组合商品的明细（pos_product_contact）
    /// </summary>
    [Table("pos_product_contact")]
    public class ProductContact : BaseEntity
    {
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 主编号
        /// </summary>
        public string MasterId { get; set; }

        /// <summary>
        /// 从属数
        /// </summary>
        public int SlaveNum { get; set; }

        /// <summary>
        /// 从属规格编号
        /// </summary>
        public string SlaveSpecId { get; set; }
    }
}
