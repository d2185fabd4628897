namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 整单促销方案
    /// </summary>
    public class PromotionOrderGroup
    {
    }
}
