namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡
    /// </summary>
    public class GiftCard
    {
    }
}
