namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 满赠的赠品明细
    /// </summary>
    public class OrderGiftItem
    {
    }
}
