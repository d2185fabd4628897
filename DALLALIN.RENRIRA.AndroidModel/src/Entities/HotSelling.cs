using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 热销商品（pos_hot_selling）
    /// </summary>
    [Table("pos_hot_selling")]
    public class HotSelling : BaseEntity
    {
        /// <summary>
        /// 本地标识
        /// </summary>
        public int LocalFlag { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public int OrderNo { get; set; }
    }
}
