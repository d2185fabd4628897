/*
 * Paged member list with filters for level, status, keyword and store. OnInitializedAsync builds
 * the level and status options, each with an "all" entry first, and loads page 1. Query fetches
 * one page and updates the paging state, and Open sends a chosen row to the member index page.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-query")]
    public partial class MemberQueryPage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {
        /// <summary>
        /// One page of results; null until assigned.
        /// </summary>
        List<MemberListResponse> listData;

        /// <summary>
        /// Paging counters all start at 0 until set.
        /// </summary>
        int pageCount, pageIndex, pageSize;
        /// <summary>
        /// True while a request is running; the finally block resets it even when Invoke throws.
        /// </summary>
        bool isLoading;
       

        bool ShowCurrentStore { get; set; }

        bool OnlyShowCurrentStore { get; set; }


        List<SelectedItem> MemberLevels { get; set; }

        SelectedItem SelectedMemberLevel { get; set; }


        List<SelectedItem> MemberStatus { get; set; }

        SelectedItem SelectedMemberStatus { get; set; }

        string Keyword { get; set; }


        /// <summary>
        /// Getter-only, so ReturnUrl can be assigned only in a constructor or initializer of this
        /// class.
        /// </summary>
        string  ReturnUrl { get; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        public MemberQueryPage()
        {
            ReturnUrl = "/member-index";
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            pageSize = 20;
            ShowCurrentStore = true;
            MemberLevels = new List<SelectedItem> { new("", "全部等级") };
            // A null cached level list leaves only the all-levels option.
            MemberLevels.AddRange((AndroidBusiness.BusinessDataCache.Cache.MemberLevels ?? new()).Select(x => new SelectedItem(x.Id, x.Name)));
            SelectedMemberLevel = MemberLevels[0];
            // Query parses these values with int.Parse, so each must stay numeric; -1 is the
            // all-statuses entry.
            MemberStatus = new List<SelectedItem> { new("-1", "全部状态"), new("0", "正常"), new("1", "停用"), new("2", "已退会") };
            SelectedMemberStatus = MemberStatus[0];
            await Query(1);
        }

        /// <summary>
        /// 查一页会员
        /// </summary>
        private async Task Query(int page)
        {
            isLoading = true;
            try
            {
                var result = await Invoke(() => new AndroidBusiness.Apis.MemberApi().QueryMemberList(SelectedMemberLevel?.Value, Keyword?.Trim(), page, pageSize,
                    OnlyShowCurrentStore ? 1 : 0, int.Parse(SelectedMemberStatus?.Value ?? "-1")));
                if (result == null)
                {
                    // A failed call keeps the previous page of data and the paging counters.
                    return;
                }
                listData = result.ListData ?? new List<MemberListResponse>();
                pageIndex = page;
                // Ceiling division with a minimum of one page: 41 members at 20 per page gives
                // (41+19)/20 = 3 pages, and 0 members gives 1.
                pageCount = Math.Max(1, (result.TotalCount + pageSize - 1) / pageSize);
            }
            finally
            {
                isLoading = false;
            }
        }

        /// <summary>
        /// 打开会员：到会员页按手机号（没有时按卡号）查询
        /// </summary>
        private void Open(MemberListResponse row)
        {
            var query = string.IsNullOrEmpty(row.Mobile) ? row.CardNo : row.Mobile;
            NavigationManager.NavigateTo($"/member-index/{query}");
        }
    }
}
