namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销单据的应答
    /// </summary>
    public class DownloadPromotionTicketResponse : DownloadResponse<PromotionTicket>
    {
    }
}
