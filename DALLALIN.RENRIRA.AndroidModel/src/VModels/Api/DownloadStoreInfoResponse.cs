namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载门店的应答
    /// </summary>
    public class DownloadStoreInfoResponse : DownloadResponse<StoreInfo>
    {
    }
}
