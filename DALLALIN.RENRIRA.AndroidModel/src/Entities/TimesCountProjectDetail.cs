using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 计次项目明细（pos_times_count_project_detail）
    /// </summary>
    [Table("pos_times_count_project_detail")]
    public class TimesCountProjectDetail : BaseEntity
    {
    }
}
