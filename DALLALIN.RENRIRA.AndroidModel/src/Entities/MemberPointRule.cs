using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员积分规则（pos_member_point_rule）
    /// </summary>
    [Table("pos_member_point_rule")]
    public class MemberPointRule : BaseEntity
    {
    }
}
