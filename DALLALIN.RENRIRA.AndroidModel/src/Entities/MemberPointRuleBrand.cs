using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员积分规则的品牌（pos_member_point_rule_brand）
    /// </summary>
    [Table("pos_member_point_rule_brand")]
    public class MemberPointRuleBrand : BaseEntity
    {
    }
}
