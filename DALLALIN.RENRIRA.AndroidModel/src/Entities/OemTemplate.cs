using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// OEM模板（pos_oem_template）
    /// </summary>
    [Table("pos_oem_template")]
    public class OemTemplate : BaseEntity
    {
    }
}
