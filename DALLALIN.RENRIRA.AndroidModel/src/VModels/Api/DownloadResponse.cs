namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 分页下载数据的应答
    /// </summary>
    public class DownloadResponse<T>
    {
        /// <summary>
        /// 本页数据
        /// </summary>
        public List<T> list { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        public int totalCount { get; set; }
    }
}
