namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品的应答
    /// </summary>
    public class DownloadProductResponse : DownloadResponse<Product>
    {
    }
}
