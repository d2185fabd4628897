namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载计次项目的应答
    /// </summary>
    public class DownloadTimesCountProjectResponse : DownloadResponse<TimesCountProject>
    {
    }
}
