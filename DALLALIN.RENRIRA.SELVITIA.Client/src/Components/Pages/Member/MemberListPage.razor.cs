/*
 * Code-behind for the routed member list page. On initialisation it loads the member settings, and
 * it runs paged member queries only when a keyword is set. Choosing a member loads that member's
 * full record and picks a card, taking it directly when there is only one or asking through a
 * popup when there are several. The choice is stored in the service's cache before the page
 * navigates to the detail page. Adding a member depends on a setting: it either opens a
 * mobile-number popup or goes straight to the open page.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

[Layout(typeof(NormalLayout))]
[Route("/member/list")]
public partial class MemberListPage : BasePage
{
    [Inject] private Business.Services.Member.MemberService MemberService { get; set; } = null!;
    private MemberQueryRequest RequestData { get; set; } = new MemberQueryRequest();
    private PageData<MemberExtendVModel> Result { get; set; } = new();

    private MemberSettingVModel Setting { get; set; } = new MemberSettingVModel();

    protected override async Task OnInitializedAsync()
    {
        // IsLoadSuccess keeps the boolean that Invoke returns; if the load does not complete,
        // Setting keeps its default new instance.
        IsLoadSuccess = await this.Invoke(async () =>
        {
            Setting = await MemberService.MemberSetting();
        });
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 分页改动
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    private async Task OnPaging(int step)
    {
        // The step is signed, so from page 3 a step of -1 gives page 2 and a step of 1 gives page
        // 4.
        RequestData.pageNumber += step;
        await QueryData();
    }

    private async Task OnSearch()
    {
        // A new search always starts again from the first page.
        RequestData.pageNumber = 1;
        await QueryData();
    }

    private async Task QueryData()
    {
        // An empty keyword clears the shown list without calling the service, and pageNumber is
        // left as it is.
        if (string.IsNullOrEmpty(RequestData.keyword))
        {
            Result.list.Clear();
            return;
        }
        await this.InvokeInLoading(async () =>
        {
            var result = await MemberService.MemberQuery(RequestData);
            // The new Result is built from the previous Result, the response and the request.
            Result = this.RefreshPageData(Result, result, RequestData);
            StateHasChanged();
        });
    }

    private async Task OnChangedItem(MemberExtendVModel member)
    {
        if (member == null)
        {
            return;
        }
        MemberFullVModel? fullMember = null;
        // The card logic runs only when InvokeInLoading returns true.
        if (await this.InvokeInLoading(async () =>
        {
            fullMember = await MemberService.FullMemberGetByMemberId(member.id);
        }))
        {
            if (fullMember!.cards.IsNullOrEmpty())
            {
                await ShowInfo("当前会员没有卡");
                return;
            }
            MemberCardExtendVModel? changedCard = null;
            // With exactly one card there is no prompt; with several, a null result from the popup
            // leaves changedCard null and nothing happens.
            if (fullMember!.cards.Count == 1)
            {
                changedCard = fullMember!.cards.FirstOrDefault();
            }
            else
            {
                changedCard = await OverlayCompService.ShowPopupAsync<SelectMemberCardPopup, MemberCardExtendVModel>(
                  new()
                  {
                      ["Data"] = fullMember!.cards
                  });
            }
            if (changedCard != null)
            {
                // The selection is handed on through the service cache, not the route.
                MemberService.SetSelectMemberCardCache(fullMember!.member, changedCard, fullMember!.tags);
                await NavigateTo("member/detail");
            }
        }
    }

    private async Task AddMember()
    {
        // The setting is a string flag, and only the value "1" sends the user to the mobile check
        // first.
        if (Setting.openMemberNoPhone == "1")
        {
            await ShowMobileAuthPopup();
        }
        else
        {
            await NavigateTo("member/open");
        }
    }

    /// <summary>
    /// 展示手机号认证弹框
    /// </summary>
    /// <returns></returns>
    private async Task ShowMobileAuthPopup()
    {
        var mobile = await OverlayCompService.ShowPopupAsync<MobileAuthPopup, string>(new());
        if (!mobile.IsNullOrEmpty())
        {
            // A known mobile number leads to opening a card for the existing member; an unknown
            // one goes to the open page with the number in the route.
            var member = await MemberService.FullMemberGetByMobile(mobile);
            if (member != null)
            {
                MemberService.SetMemberCardOpenCache(member);
                await NavigateTo("member/card/open");
            }
            else
            {
                await NavigateTo($"member/open/{mobile}");
            }
        }
    }

}
