namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡退款结果
    /// </summary>
    public class GiftCardTradeRefundResponse
    {
    }
}
