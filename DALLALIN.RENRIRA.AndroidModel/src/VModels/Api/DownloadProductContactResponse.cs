namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品关系的应答
    /// </summary>
    public class DownloadProductContactResponse : DownloadResponse<ProductContact>
    {
    }
}
