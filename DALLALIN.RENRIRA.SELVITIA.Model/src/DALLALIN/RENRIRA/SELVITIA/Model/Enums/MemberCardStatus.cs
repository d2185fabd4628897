/*
 * Lists member card states as values 1, 3, 4 and 5, leaving 2 undefined, and gives several of them
 * second names that compare equal to their base member.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 会员卡状态
    /// </summary>
    public enum MemberCardStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        [Mark(Description = "正常")]
        Normal = 1,

        /// <summary>
        /// 挂失
        /// </summary>
        [Mark(Description = "挂失")]
        Loss = 3,

        /// <summary>
        /// 冻结
        /// </summary>
        [Mark(Description = "冻结")]
        Frozen = 4,

        /// <summary>
        /// 销户
        /// </summary>
        [Mark(Description = "销户")]
        Closed = 5,
        [Mark(Description = "正常")]
        正常 = Normal,
        [Mark(Description = "挂失")]
        挂失 = Loss,
        [Mark(Description = "冻结")]
        冻结 = Frozen,
        [Mark(Description = "挂失")]
        Reported_Loss = Loss,
        /// <summary>
        /// Cancelled is the same value as Closed, so one switch cannot hold case labels for both
        /// names.
        /// </summary>
        [Mark(Description = "销户")]
        Cancelled = Closed
    }

}
