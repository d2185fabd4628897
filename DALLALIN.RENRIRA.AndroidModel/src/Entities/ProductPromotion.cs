namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品参与的促销（由PromotionProductEx复制，成员相同）
    /// </summary>
    public class ProductPromotion : PromotionProductEx
    {
    }
}
