using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 员工收银模块权限（pos_worker_module）
    /// </summary>
    [Table("pos_worker_module")]
    public class WorkerModule : BaseEntity
    {
    }
}
