using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商户（pos_tenant_info）
    /// </summary>
    [Table("pos_tenant_info")]
    public class TenantInfo : BaseEntity
    {
    }
}
