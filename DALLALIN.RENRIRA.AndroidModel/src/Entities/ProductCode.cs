using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品多条码（pos_product_code）
    /// </summary>
    [Table("pos_product_code")]
    public class ProductCode : BaseEntity
    {
    }
}
