namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品分类的应答
    /// </summary>
    public class DownloadProductCategoryResponse : DownloadResponse<ProductCategory>
    {
    }
}
