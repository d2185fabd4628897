/*
 * Pairs one tag group with its tags; Tags has no initializer, so it is null until set.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberTagGroupFullVModel
    {
        public MemberTagGroupVModel Group { get; set; }
        public List<MemberTagVModel> Tags { get; set; }
    }
}
