namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载商品单位的应答
    /// </summary>
    public class DownloadProductUnitResponse : DownloadResponse<ProductUnit>
    {
    }
}
