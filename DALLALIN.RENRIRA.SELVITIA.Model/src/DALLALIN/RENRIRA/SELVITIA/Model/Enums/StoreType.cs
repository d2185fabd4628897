using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 机构类型
    /// </summary>
    public enum StoreType
    {
        /// <summary>
        /// 自营店
        /// </summary>
        [Mark(Sign = "自营店")]
        ZYD = 1,

        /// <summary>
        /// 加盟店
        /// </summary>
        [Mark(Sign = "加盟店")]
        JMD = 2,

        /// <summary>
        /// 加盟总部
        /// </summary>
        [Mark(Sign = "加盟总部")]
        JMZB = 3
    }
}
