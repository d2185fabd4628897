/*
 * Lets the user search for and pick a member card type. The base select overlay calls QueryData
 * with the typed keyword. QueryData fetches matching types from BaseDataService and drops any
 * whose id is in ExceptIds. Each row shows as number-name and is matched by id.
 */
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

public class SelectMemberCardTypeOverlayPage : SelectOverlayPage<MemberCardTypeVModel>
{
    [Inject]
    private BaseDataService BaseDataService { get; set; } = default!;

    [Parameter]
    public List<long> ExceptIds { get; set; } = default!;

    public SelectMemberCardTypeOverlayPage()
    {
        Title = "卡类型";

        Placeholder = "请输入卡类型编号、名称";
        OnQueryData = QueryData;
        OnGetDisplayText = GetDisplayText;
        IsEquals = (x, y) => { return x?.id == y?.id; };
    }

    private string GetDisplayText(MemberCardTypeVModel item)
    {
        // Example: number "C01" and name "Gold" display as "C01-Gold".
        return item.no + "-" + item.name;
    }

    private async Task<List<MemberCardTypeVModel>> QueryData(string keyword)
    {
        var res = await BaseDataService.MemberCardTypeList(new BaseDataRequest { keyword = keyword });

        // Filtering happens here, after the service query. If ids 1, 2 and 3 come back and
        // ExceptIds is [2], the list becomes 1 and 3; an empty ExceptIds skips the filter.
        if (ExceptIds.IsNullOrEmpty() == false) res = res.FindAll(o => ExceptIds.Contains(o.id) == false);

        return res;
    }
}
