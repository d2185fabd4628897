namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品编码的应答
    /// </summary>
    public class DownloadProductCodeResponse : DownloadResponse<ProductCode>
    {
    }
}
