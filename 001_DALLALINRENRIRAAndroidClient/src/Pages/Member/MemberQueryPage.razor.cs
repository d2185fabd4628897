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
    }
}
