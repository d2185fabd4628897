namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载计次项目明细的应答
    /// </summary>
    public class DownloadTimesCountProjectDetailResponse : DownloadResponse<TimesCountProjectDetail>
    {
    }
}
