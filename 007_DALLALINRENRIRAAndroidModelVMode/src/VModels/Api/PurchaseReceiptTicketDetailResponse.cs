namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 采购收货单明细
    /// </summary>
    public class PurchaseReceiptTicketDetailResponse
    {
    }
}
