/*
 * Groups a member with their cards and tags. card exposes the first card of the list, and
 * IsEmptyCard reports when there are none.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Collections.Generic;
using System.Linq;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    /// <summary>
    /// card is null when cards is null or empty, because of ?. and FirstOrDefault. Check
    /// IsEmptyCard or null before reading card fields.
    /// </summary>
    public class MemberFullVModel
    {
        /// <summary>
        /// 会员信息
        /// </summary>
        public MemberExtendVModel member { get; set; }
        /// <summary>
        /// 会员卡集合
        /// </summary>
        public List<MemberCardExtendVModel> cards { get; set; }
        /// <summary>
        /// 会员卡
        /// </summary>
        public MemberCardExtendVModel card => cards?.FirstOrDefault();
        /// <summary>
        /// 会员标签集合
        /// </summary>
        public List<MemberTagVModel> tags { get; set; }
        /// <summary>
        /// 没有会员卡
        /// </summary>
        public bool IsEmptyCard => cards.IsNullOrEmpty();
    }
}
