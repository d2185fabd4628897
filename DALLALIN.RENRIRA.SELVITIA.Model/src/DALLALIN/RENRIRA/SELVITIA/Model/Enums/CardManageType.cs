/*
 * Defines card management operations with values 3 to 6 and 8, then repeats those values under
 * further names, so each alias compares equal to its base member and only CardLogOff introduces a
 * new value.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 会员卡管理类型
    /// </summary>
    public enum CardManageType
    {
        /// <summary>
        /// 会员卡挂失
        /// </summary>
        [Mark(Description = "会员卡挂失")]
        GuaShi = 3,

        /// <summary>
        /// 会员卡解挂
        /// </summary>
        [Mark(Description = "会员卡解挂")]
        JieGua = 4,

        /// <summary>
        /// 会员卡冻结
        /// </summary>
        [Mark(Description = "会员卡冻结")]
        DongJie = 5,

        /// <summary>
        /// 会员卡解冻
        /// </summary>
        [Mark(Description = "会员卡解冻")]
        JieDong = 6,
        [Mark(Description = "会员卡挂失")]
        挂失 = GuaShi,
        [Mark(Description = "会员卡解挂")]
        解挂 = JieGua,
        [Mark(Description = "会员卡冻结")]
        冻结 = DongJie,
        [Mark(Description = "会员卡解冻")]
        解冻 = JieDong,
        [Mark(Description = "会员卡挂失")]
        CardReportLoss = GuaShi,
        [Mark(Description = "会员卡解挂")]
        CardLossUnfreezing = JieGua,
        /// <summary>
        /// CardActivation shares value 6 with JieDong, so ToString on that value returns one of the
        /// names without a guarantee of which.
        /// </summary>
        [Mark(Description = "会员卡解冻")]
        CardActivation = JieDong,
        [Mark(Description = "会员卡注销")]
        CardLogOff = 8
    }
}
