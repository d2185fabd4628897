namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载打印图片的应答
    /// </summary>
    public class DownloadPrintImgResponse : DownloadResponse<PrintImg>
    {
    }
}
