namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销计算参数
    /// </summary>
    public class PromotionArgs
    {
    }
}
