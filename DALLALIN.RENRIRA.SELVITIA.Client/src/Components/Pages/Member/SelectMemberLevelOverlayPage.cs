/*
 * Lets the user search for and pick a member level. The base select overlay calls QueryData with
 * the keyword, which returns the BaseDataService.MemberLevelList result unfiltered. Each level is
 * shown as number-name.
 */
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

internal class SelectMemberLevelOverlayPage : SelectOverlayPage<MemberLevelVModel>
{
    [Inject]
    private BaseDataService BaseDataService { get; set; } = default!;

    public SelectMemberLevelOverlayPage()
    {
        Title = "会员等级";

        Placeholder = "请输入会员等级编号、名称";
        OnQueryData = QueryData;
        OnGetDisplayText = GetDisplayText;
        // Two levels count as the same when their ids match, which includes two null items.
        IsEquals = (x, y) => { return x?.id == y?.id; };
    }

    private string GetDisplayText(MemberLevelVModel item)
    {
        // Example: number "L2" and name "Silver" display as "L2-Silver".
        return item.no + "-" + item.name;
    }

    private async Task<List<MemberLevelVModel>> QueryData(string keyword)
    {
        return await BaseDataService.MemberLevelList(new BaseDataRequest { keyword = keyword });
    }
}
