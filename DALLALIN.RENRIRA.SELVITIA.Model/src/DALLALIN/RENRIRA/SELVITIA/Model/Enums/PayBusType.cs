/*
 * Numbers payment business types 1 to 20 and 22, each with a Mark description; 销售 and 会员卡充值 reuse
 * existing values instead of adding new ones. Descriptions repeat across distinct values, so a
 * description does not map back to a single member.
 */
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
        [Mark(Description = "商品购买")]
        Product = 6,
        /// <summary>
        /// VipRecharge (7) carries the same description as MemberRecharge (2) but is a separate
        /// value, so the two never compare equal.
        /// </summary>
        [Mark(Description = "会员充值")]
        VipRecharge = 7,
        [Mark(Description = "批量充值")]
        BatchRecharge = 8,
        [Mark(Description = "次卡购买")]
        PrepaidCardRecharge = 9,
        [Mark(Description = "Plus会员开通")]
        PlusOpen = 10,
        [Mark(Description = "储值")]
        Recharge = 11,
        [Mark(Description = "线上交易")]
        OnlineTrade = 12,
        [Mark(Description = "零售")]
        Retail = 13,
        [Mark(Description = "销售出库")]
        SaleOut = 14,
        [Mark(Description = "批发")]
        Wholesale = 15,
        [Mark(Description = "其他")]
        Other = 16,
        [Mark(Description = "会员主扫微信")]
        MemberSweepWechat = 17,
        [Mark(Description = "会员主扫支付宝")]
        MemberSweepAlipay = 18,
        [Mark(Description = "会员主扫银联")]
        MemberSweepUnion = 19,
        [Mark(Description = "会员银联云闪付")]
        MemberUnionCloudFlashPay = 20,
        [Mark(Description = "销售")]
        销售 = Sale,
        /// <summary>
        /// 会员卡充值 aliases Recharge, value 11, not MemberRecharge, value 2.
        /// </summary>
        [Mark(Description = "会员卡充值")]
        会员卡充值 = Recharge,
        /// <summary>
        /// Value 21 is skipped, so (PayBusType)21 is not a defined member.
        /// </summary>
        [Mark(Description = "缴纳膳食费")]
        缴纳膳食费 = 22,
    }
}
