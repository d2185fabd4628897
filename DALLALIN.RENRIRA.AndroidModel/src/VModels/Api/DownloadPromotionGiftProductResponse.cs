namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销赠品的应答
    /// </summary>
    public class DownloadPromotionGiftProductResponse : DownloadResponse<PromotionGiftProduct>
    {
    }
}
