namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载门店商品的应答
    /// </summary>
    public class DownloadStoreProductResponse : DownloadResponse<StoreProduct>
    {
    }
}
