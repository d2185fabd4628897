using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 员工类型
    /// </summary>
    public enum WorkerType
    { 
        /// <summary>
        /// 导购员
        /// </summary>
        [Mark(Description = "导购")]
        DG = 1,
    
        /// <summary>
        /// 收银员
        /// </summary>
        [Mark(Description = "收银员")]
        SYY = 2,
       
        /// <summary>
        /// 后台操作员
        /// </summary>
        [Mark(Description = "后台操作员")]
        HTCZY = 3,
        
        /// <summary>
        /// 决策者  
        /// </summary>
        [Mark(Description = "决策者")]
        JCZ = 4,
       
        /// <summary>
        /// 业务员
        /// </summary>
        [Mark(Description = "业务员")]
        YWY = 5,
       
        /// <summary>
        /// 配送员
        /// </summary>
        [Mark(Description = "配送员")]
        PSY = 6,
        [Mark(Description = "导购")]
        营业员 = DG,
    }
}
