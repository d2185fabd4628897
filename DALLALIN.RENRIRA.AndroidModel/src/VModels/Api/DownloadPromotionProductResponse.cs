namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销商品的应答
    /// </summary>
    public class DownloadPromotionProductResponse : DownloadResponse<PromotionProduct>
    {
    }
}
