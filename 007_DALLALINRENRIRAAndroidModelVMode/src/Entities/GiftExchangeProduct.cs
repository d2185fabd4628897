namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 积分兑换的礼品
    /// </summary>
    public class GiftExchangeProduct
    {
    }
}
