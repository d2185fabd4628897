using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 员工角色（pos_worker_role）
    /// </summary>
    [Table("pos_worker_role")]
    public class WorkerRole : BaseEntity
    {
    }
}
