namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载副屏广告图片的应答
    /// </summary>
    public class DownloadViceScreenResponse : DownloadResponse<AdvertPicture>
    {
    }
}
