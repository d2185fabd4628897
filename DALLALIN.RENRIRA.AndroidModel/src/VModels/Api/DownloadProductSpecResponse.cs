namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品规格的应答
    /// </summary>
    public class DownloadProductSpecResponse : DownloadResponse<ProductSpec>
    {
    }
}
