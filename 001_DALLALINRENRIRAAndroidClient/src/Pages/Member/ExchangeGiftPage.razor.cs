#pragma warning disable BL0007
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 积分换礼品
    /// </summary>
    [Route("/exchange-gift/{mobile}")]
    public class ExchangeGiftPage : BasePage
    {
        /// <summary>
        /// Bound from the {mobile} route segment. Blazor matches route parameters to properties
        /// without regard to case.
        /// </summary>
        [Parameter]
        public string Mobile { get; set; } = string.Empty;
        private decimal UsePoint { get; set; }
        private string Password { get; set; } = string.Empty;
        private List<MemberGiftInfo> Gifts = new();
        private List<MemberGiftInfo> SelectedGifts = new();
        /// <summary>
        /// A relative path built from Mobile. With Mobile "123" it is "member-detail/123/montage".
        /// </summary>
        private string ReturnUrl => "member-detail/" + Mobile + "/montage";
        /// <summary>
        /// Public but not a [Parameter], so neither the route nor a parent component sets it.
        /// </summary>
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = default!;
        private MemberCard Card { get; set; } = default!;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
#pragma warning restore BL0007
