using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员类型（pos_member_type）
    /// </summary>
    [Table("pos_member_type")]
    public class MemberType : BaseEntity
    {
    }
}
