using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡类型消费范围（pos_member_card_type_consume_range）
    /// </summary>
    [Table("pos_member_card_type_consume_range")]
    public class MemberCardTypeConsumeRange : BaseEntity
    {
    }
}
