namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 调价单明细
    /// </summary>
    public class AdjustPriceTicketDetailResponse
    {
    }
}
