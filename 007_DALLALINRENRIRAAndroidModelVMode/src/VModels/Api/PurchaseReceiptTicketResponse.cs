namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 采购收货单
    /// </summary>
    public class PurchaseReceiptTicketResponse
    {
    }
}
