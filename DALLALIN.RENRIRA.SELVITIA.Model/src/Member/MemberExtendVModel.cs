using DALLALIN.RENRIRA.SELVITIA.Common;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// A member plus display-only values. The two computed flags are read fresh on every access.
    /// </summary>
    public class MemberExtendVModel : MemberVModel
    {
        /// <summary>
        /// 会员等级
        /// </summary>
        public string memberLevelName { get; set; }
        /// <summary>
        /// 可用优惠券数量
        /// </summary>
        public int couponCount { get; set; }
        /// <summary>
        /// 付费会员
        /// </summary>
        public bool isPlus => plusEndDate >= DateTime.Now;
        /// <summary>
        /// 微信会员
        /// </summary>
        public bool isWxMember => !StringExtend.IsNullOrEmpty(openId);
    }
}
