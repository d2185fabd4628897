namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class AdjustPriceTicketResponse
    {
    }
}
