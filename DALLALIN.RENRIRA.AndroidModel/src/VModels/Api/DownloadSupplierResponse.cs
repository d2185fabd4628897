namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载供应商的应答
    /// </summary>
    public class DownloadSupplierResponse : DownloadResponse<Supplier>
    {
    }
}
