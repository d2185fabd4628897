using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 会员操作类型
    /// </summary>
    public enum MemberOperation
    {
        /// <summary>
        /// 新增会员
        /// </summary>
        [Mark(Description = "新增会员")]
        OpenMember = 1,

        /// <summary>
        /// 修改会员信息
        /// </summary>
        [Mark(Description = "修改会员信息")]
        UpdateMember = 2,

        /// <summary>
        /// 会员开卡
        /// </summary>
        [Mark(Description = "会员开卡")]
        OpenCard = 3
    }
}
