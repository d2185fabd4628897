/*
 * Tag picker that edits the member's TagIds. Groups and tags come from BusinessDataCache at
 * initialization; IsSelected tests whether a tag's Id is in the list, and Toggle adds or removes
 * it, then raises MemberChanged.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class MemberTagPlanComp : BaseComponent
{
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberOperation Operation { get; set; }

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }

    /// <summary>
    /// Both lists start empty, so rendering before they are filled shows no tags instead of
    /// throwing.
    /// </summary>
    private List<MemberTag> tags = new();
    private List<MemberTagGroup> tagGroups = new();
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Null cache lists are replaced with empty ones.
        tagGroups = BusinessDataCache.Cache.MemberTagGroups ?? new();
        tags = BusinessDataCache.Cache.MemberTags ?? new();
    }

    /// <summary>
    /// A null TagIds list counts as no tags selected.
    /// </summary>
    private bool IsSelected(MemberTag tag) => Member.TagIds?.Contains(tag.Id) ?? false;

    /// <summary>
    /// 选中或取消一个标签
    /// </summary>
    private async Task Toggle(MemberTag tag)
    {
        // The list is created on the first toggle.
        Member.TagIds ??= new List<string>();
        // Remove returns false when the Id is absent, so a single call decides the toggle: a
        // present Id is removed and a missing one is added.
        if (!Member.TagIds.Remove(tag.Id))
        {
            Member.TagIds.Add(tag.Id);
        }
        await MemberChanged.InvokeAsync(Member);
    }
}
