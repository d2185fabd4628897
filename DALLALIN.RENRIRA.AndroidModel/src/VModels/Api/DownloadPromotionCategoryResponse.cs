namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销分类的应答
    /// </summary>
    public class DownloadPromotionCategoryResponse : DownloadResponse<PromotionCategory>
    {
    }
}
