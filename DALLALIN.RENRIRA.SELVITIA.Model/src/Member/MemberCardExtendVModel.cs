/*
 * Adds the card type's display name to the member card fields inherited from MemberCardVModel.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member
{
    public class MemberCardExtendVModel : MemberCardVModel
    {
        /// <summary>
        /// 卡类型名称
        /// </summary>
        public string cardTypeName { get; set; }
    }
}
