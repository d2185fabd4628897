using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品图片（pos_product_image）
    /// </summary>
    [Table("pos_product_image")]
    public class ProductImage : BaseEntity
    {
    }
}
