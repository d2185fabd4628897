using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 仓库（pos_warehouse）
    /// </summary>
    [Table("pos_warehouse")]
    public class Warehouse : BaseEntity
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }
    }
}
