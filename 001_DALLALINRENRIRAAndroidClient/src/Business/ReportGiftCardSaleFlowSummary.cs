namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 购物卡售卡流水合计
    /// </summary>
    public class ReportGiftCardSaleFlowSummary
    {
    }
}
