namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    /// <summary>
    /// Carries one uploaded file in memory: the whole body sits in Content, so large files cost
    /// their full size in memory.
    /// </summary>
    public class UploadFileVModel
    {
        /// <summary>
        /// Kept apart from FileName; nothing here keeps the two in agreement.
        /// </summary>
        public string ExtensionName { get; set; }
        /// <summary>
        /// 文件名，不带路径，包含后缀
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 全路径的文件名
        /// </summary>
        public string FullFileName { get; set; }

        /// <summary>
        /// 上传文件类型，MultipartFormDataContent的Headers中获取的Type类型
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// 上传的文件内容
        /// </summary>
        public byte[] Content { get; set; }
    }
}
