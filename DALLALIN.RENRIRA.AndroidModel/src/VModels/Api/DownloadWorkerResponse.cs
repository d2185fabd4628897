namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载员工的应答
    /// </summary>
    public class DownloadWorkerResponse : DownloadResponse<Worker>
    {
    }
}
