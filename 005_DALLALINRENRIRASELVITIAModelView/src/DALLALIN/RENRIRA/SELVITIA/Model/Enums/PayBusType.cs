using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 支付业务类型
    /// </summary>
    public enum PayBusType
    {
        /// <summary>
        /// 销售
        /// </summary>
        [Mark(Description = "销售")]
        Sale = 1,

        /// <summary>
        /// 会员充值
        /// </summary>
        [Mark(Description = "会员充值")]
        MemberRecharge = 2,

        /// <summary>
        /// 会员小额充值
        /// </summary>
        [Mark(Description = "会员小额充值")]
        MemberSmallRecharge = 3,

        /// <summary>
        /// 会员计次充值
        /// </summary>
        [Mark(Description = "会员计次充值")]
        MemberTimesRecharge = 4,

        /// <summary>
        /// 购买PLUS会员
        /// </summary>
        [Mark(Description = "购买PLUS会员")]
        PlusMemberBuy = 5,
    }
}
