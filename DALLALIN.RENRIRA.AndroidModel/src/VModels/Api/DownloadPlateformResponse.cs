namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载平台的应答
    /// </summary>
    public class DownloadPlateformResponse : DownloadResponse<Plateform>
    {
    }
}
