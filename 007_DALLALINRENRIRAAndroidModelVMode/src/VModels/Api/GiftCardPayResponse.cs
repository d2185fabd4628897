namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡支付结果
    /// </summary>
    public class GiftCardPayResponse
    {
    }
}
