namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api
{
    /// <summary>
    /// 分页结果
    /// </summary>
    public class PageData
    {
        /// <summary>
        /// 当前页，从1开始
        /// </summary>
        public int pageNumber { get; set; }

        /// <summary>
        /// 每页数量
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int totalCount { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int pageCount { get; set; }
    }
}
