namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销品牌的应答
    /// </summary>
    public class DownloadPromotionBrandResponse : DownloadResponse<PromotionBrand>
    {
    }
}
