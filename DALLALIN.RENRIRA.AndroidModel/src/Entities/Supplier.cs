using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 供应商（pos_supplier）
    /// </summary>
    [Table("pos_supplier")]
    public class Supplier : BaseEntity
    {
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string Name { get; set; }
    }
}
