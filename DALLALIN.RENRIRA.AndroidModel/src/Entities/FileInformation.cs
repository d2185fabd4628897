namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 文件信息
    /// </summary>
    public class FileInformation
    {
        /// <summary>
        /// 全名称
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 最后写入时间
        /// </summary>
        public string LastWriteTime { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public FileType FileType { get; set; }
    }
}
