namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销黑名单商品的应答
    /// </summary>
    public class DownloadPromotionProductBlackResponse : DownloadResponse<PromotionProductBlack>
    {
    }
}
