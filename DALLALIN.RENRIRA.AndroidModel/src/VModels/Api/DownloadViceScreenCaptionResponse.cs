namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载副屏广告字幕的应答
    /// </summary>
    public class DownloadViceScreenCaptionResponse : DownloadResponse<AdvertCaption>
    {
    }
}
