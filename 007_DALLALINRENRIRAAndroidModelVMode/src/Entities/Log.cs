using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 操作日志（pos_log）
    /// </summary>
    [Table("pos_log")]
    public class Log : BaseEntity
    {
        /// <summary>
        /// 服务端编号
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// 上传错误
        /// </summary>
        public int UploadErrors { get; set; }

        /// <summary>
        /// 上传消息
        /// </summary>
        public string UploadMessage { get; set; }

        /// <summary>
        /// 上传状态
        /// </summary>
        public int UploadStatus { get; set; }
    }
}
