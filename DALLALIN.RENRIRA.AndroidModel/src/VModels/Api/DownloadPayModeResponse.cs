namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载支付方式的应答
    /// </summary>
    public class DownloadPayModeResponse : DownloadResponse<PayMode>
    {
    }
}
