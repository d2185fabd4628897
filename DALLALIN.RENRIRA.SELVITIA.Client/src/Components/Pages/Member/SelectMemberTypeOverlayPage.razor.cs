/*
 * Sets up the generic select overlay for member types. The constructor supplies the title, search
 * placeholder, query delegate, display formatter and equality test, and the base page calls these
 * delegates.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class SelectMemberTypeOverlayPage : SelectOverlayPage<MemberTypeVModel>
    {
        [Inject]
        private BaseDataService BaseDataService { get; set; }

        public SelectMemberTypeOverlayPage()
        {
            Title = "会员类型";
            Placeholder = "请输入会员类型编号、名称";
            OnQueryData = QueryData;
            OnGetDisplayText = GetDisplayText;
            // Items are compared by id; two null items compare equal.
            IsEquals = (x, y) => x?.id == y?.id;
        }

        private string GetDisplayText(MemberTypeVModel item) 
        {
            // For example, no "V01" and name "Gold" display as "V01-Gold".
            return item.no + "-" + item.name;
        }

        private async Task<List<MemberTypeVModel>> QueryData(string? keyword)
        {
            // The keyword is passed through unchanged, including null.
            return await BaseDataService.MemberTypeList(new BaseDataRequest
            {
                keyword = keyword
            });
        }
    }
}
