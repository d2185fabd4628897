namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载仓库的应答
    /// </summary>
    public class DownloadWarehouseResponse : DownloadResponse<Warehouse>
    {
    }
}
