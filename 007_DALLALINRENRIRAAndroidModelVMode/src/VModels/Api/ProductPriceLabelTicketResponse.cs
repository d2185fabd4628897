namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 价签单
    /// </summary>
    public class ProductPriceLabelTicketResponse
    {
    }
}
