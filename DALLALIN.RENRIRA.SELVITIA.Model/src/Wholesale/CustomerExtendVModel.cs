using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 客户视图模型(用于列表和详情)
    /// </summary>
    public class CustomerExtendVModel : CustomerVModel
    {
        /// <summary>
        /// 路线名称
        /// </summary>
        public string routeName { get; set; }
        /// <summary>
        /// 级别名称
        /// </summary>
        public string levelName { get; set; }
    }
}
