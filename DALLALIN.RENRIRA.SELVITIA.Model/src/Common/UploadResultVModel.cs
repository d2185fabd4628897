namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    /// <summary>
    /// 文件上传结果
    /// </summary>
    public class UploadResultVModel
    {
        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath { get; set; }
    }
}
