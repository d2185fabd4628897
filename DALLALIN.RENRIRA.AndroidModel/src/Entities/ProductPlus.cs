using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 付费会员商品（pos_product_plus）
    /// </summary>
    [Table("pos_product_plus")]
    public class ProductPlus : BaseEntity
    {
        /// <summary>
        /// 结束日期
        /// </summary>
        public string ValidendDate { get; set; }

        /// <summary>
        /// 有效开始日期
        /// </summary>
        public string ValidStartDate { get; set; }

        /// <summary>
        /// 付费会员价格
        /// </summary>
        public decimal PlusPrice { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }
    }
}
