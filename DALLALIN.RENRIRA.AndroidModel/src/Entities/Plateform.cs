using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 平台（pos_plateform）
    /// </summary>
    [Table("pos_plateform")]
    public class Plateform : BaseEntity
    {
        /// <summary>
        /// OEM标识
        /// </summary>
        public int OemFlag { get; set; }
    }
}
