using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员积分规则的分类（pos_member_point_rule_category）
    /// </summary>
    [Table("pos_member_point_rule_category")]
    public class MemberPointRuleCategory : BaseEntity
    {
    }
}
