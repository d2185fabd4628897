namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 上传状态（整数值，与UploadStatus列一致）
    /// </summary>
    public static class UploadStatusEnum
    {
        /// <summary>
        /// 未上传
        /// </summary>
        public const int NoUploaded = 0;

        /// <summary>
        /// 已上传
        /// </summary>
        public const int Uploaded = 1;
    }
}
