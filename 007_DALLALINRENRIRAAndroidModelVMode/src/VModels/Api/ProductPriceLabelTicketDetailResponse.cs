namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 价签单明细
    /// </summary>
    public class ProductPriceLabelTicketDetailResponse
    {
    }
}
