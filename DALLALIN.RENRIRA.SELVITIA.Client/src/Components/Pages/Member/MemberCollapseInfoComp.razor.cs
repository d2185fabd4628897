/*
 * Shows a member's details in a collapsible Blazor panel, keeping a nullable birthday for editing
 * that maps to and from the member's sentinel date, and opens an overlay for choosing member tags.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;
public partial class MemberCollapseInfoComp : BaseComp
{
    [Parameter]
    public MemberExtendVModel Member { get; set; }
    /// <summary>
    /// 会员标签
    /// </summary>
    [Parameter]
    public List<MemberTagVModel> Tags { get; set; }
    private bool IsCollapse { get; set; } = false;
    /// <summary>
    /// 出生日期
    /// </summary>
    private DateTime? Birthday { get; set; }
    protected async override Task OnInitializedAsync()
    {
        // Only dates after Consts.NullDate count as a real birthday, so a sentinel or earlier
        // value leaves Birthday null.
        if (Member.birthday > Consts.NullDate)
        {
            Birthday = Member.birthday;
        }
        await base.OnInitializedAsync();
    }
    /// <summary>
    /// 刷新生日
    /// </summary>
    /// <returns></returns>
    private Task RefreshBirthday()
    {
        if (Birthday.HasValue)
        {
            Member.birthday = Birthday.Value;
        }
        else
        {
            // A cleared date is written back as the sentinel, not null.
            Member.birthday = Consts.NullDate;
        }
        return Task.CompletedTask;
    }
    private void OnCollapseClick()
    {
        IsCollapse = !IsCollapse;
    }
    /// <summary>
    /// 选择标签
    /// </summary>
    private async Task SelectTags()
    {
        // The overlay receives this same list instance, and the panel re-renders only when the
        // overlay returns true.
        bool result = await OverlayCompService.ShowPageAsync<SelectMemberTagOverlayPage, bool>(new() {
            { "Title", "会员标签" },
            { "Tags", Tags }
        });
        if (result)
        {
            StateHasChanged();
        }
    }
}
