namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载员工数据权限的应答
    /// </summary>
    public class DownloadWorkerDataResponse : DownloadResponse<WorkerData>
    {
    }
}
