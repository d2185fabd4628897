/*
 * Holds a member, their tags and one chosen card, where MemberFullVModel keeps the whole card
 * list.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    public class SelectMemberCardVModel
    {
        public MemberExtendVModel Member { get; set; }

        public List<MemberTagVModel> Tags {  get; set; }

        public MemberCardExtendVModel Card { get; set; }
    }
}
