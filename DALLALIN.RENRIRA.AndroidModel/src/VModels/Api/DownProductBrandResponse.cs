namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品品牌的应答
    /// </summary>
    public class DownProductBrandResponse : DownloadResponse<ProductBrand>
    {
    }
}
