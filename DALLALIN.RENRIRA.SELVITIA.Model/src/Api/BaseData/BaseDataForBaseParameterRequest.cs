namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData
{
    /// <summary>
    /// 查询基础参数项接口的请求参数类
    /// </summary>
    public class BaseDataForBaseParameterRequest : BaseDataRequest
    {
        /// <summary>
        /// 父级编号  
        /// </summary>
        public long parentId { get; set; }

        /// <summary>
        /// 父级编码（字符串编码）  
        /// </summary>
        public string parentCode { get; set; }
    }
}
