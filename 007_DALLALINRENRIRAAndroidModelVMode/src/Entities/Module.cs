using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收银模块（pos_module）
    /// </summary>
    [Table("pos_module")]
    public class Module : BaseEntity
    {
        /// <summary>
        /// 区域
        /// </summary>
        public string Area { get; set; }
    }
}
