namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 已应用的促销
    /// </summary>
    public class ApplyPromotionList
    {
    }
}
