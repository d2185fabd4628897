namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载付费会员商品的应答
    /// </summary>
    public class DownloadProductPlusResponse : DownloadResponse<ProductPlus>
    {
    }
}
