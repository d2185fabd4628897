namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 订单上传应答
    /// </summary>
    public class UploadOrderResponse : UploadResponse
    {
    }
}
