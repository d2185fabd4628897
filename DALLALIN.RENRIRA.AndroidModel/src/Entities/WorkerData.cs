using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 员工数据权限（pos_worker_data）
    /// </summary>
    [Table("pos_worker_data")]
    public class WorkerData : BaseEntity
    {
        /// <summary>
        /// 授权
        /// </summary>
        public string Auth { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 员工编号
        /// </summary>
        public string WorkerId { get; set; }
    }
}
