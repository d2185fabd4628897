namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载员工角色的应答
    /// </summary>
    public class DownloadWorkerRoleResponse : DownloadResponse<WorkerRole>
    {
    }
}
