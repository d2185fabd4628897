namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 明细商品
    /// </summary>
    public class OrderItemProductEntity
    {
    }
}
