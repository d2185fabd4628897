using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData
{
    /// <summary>
    /// 获取基础资料接口的请求类
    /// </summary>
    public class BaseDataRequest
    {
        /// <summary>
        /// Defaults leave every lookup filter empty: null ids, zero id, empty code and keyword,
        /// zero limit, and isAll false.
        /// </summary>
        public BaseDataRequest()
        {
            // Null rather than an empty list, so no id list is sent by default.
            ids = null;
            id = 0;
            no = string.Empty;
            keyword = string.Empty;
            limit = 0;
            isAll = false;
        }

        /// <summary>
        /// 要查询的编号列表
        /// </summary>
        public List<long> ids { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 编码（字符串编码）
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 关键字
        /// </summary>
        public string keyword { get; set; }

        /// <summary>
        /// 查询数量限制
        /// </summary>
        public int limit { get; set; }

        /// <summary>
        /// 查询所有记录 
        /// </summary>
        public bool isAll { get; set; }
    }
}
