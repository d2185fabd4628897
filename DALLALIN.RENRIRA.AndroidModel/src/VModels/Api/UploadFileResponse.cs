namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 文件上传结果
    /// </summary>
    public class UploadFileResponse
    {
    }
}
