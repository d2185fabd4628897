using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 购物卡售卡流水
    /// </summary>
    public class ReportGiftCardSaleFlowData : GiftCardPayResponse
    {
    }
}
