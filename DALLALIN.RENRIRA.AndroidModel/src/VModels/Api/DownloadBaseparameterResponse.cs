namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载基础参数的应答
    /// </summary>
    public class DownloadBaseparameterResponse : DownloadResponse<BaseParameter>
    {
    }
}
