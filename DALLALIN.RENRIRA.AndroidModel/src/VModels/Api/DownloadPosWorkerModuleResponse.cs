namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载员工收银模块的应答
    /// </summary>
    public class DownloadPosWorkerModuleResponse : DownloadResponse<WorkerModule>
    {
    }
}
