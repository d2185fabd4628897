/*
 * Member lookup page that resolves a mobile number or card number to one member and one card,
 * shows them, and can open a function module. A query can come from the route, the Enter key or a
 * confirmed SMS code, and each of these runs Search. Search may ask the operator to pick a member
 * and then a card through dialogs. SelectCard makes the chosen card the member's default and
 * replaces the global card settings that later dialogs read. When the module route supplies a
 * nonzero Module, that module opens right after the search.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidCommon;
using Microsoft.AspNetCore.Components.Web;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-index/{Query?}")]
    [Route("/member-index-module/{Module:int}/{Query?}")]
    public partial class MemberIndexPage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Optional in both routes, so Query stays null when the URL leaves it out.
        /// </summary>
        [Parameter]
        public string Query { get; set; }
        /// <summary>
        /// Only the member-index-module route binds Module; through /member-index it stays at its
        /// default of 0.
        /// </summary>
        [Parameter]
        public int Module { get; set; }
        protected override bool EnabledShortcutKey => true;

        MemberInfoPlanComp refMemInfoPlan;
        DALLALIN.RENRIRA.AndroidModel.Member selectMember;
        MemberCard selectCard;
        string InputQuery { get; set; }


        /// <summary>
        /// Holds the code returned by the SMS request, which is compared with the customer's entry
        /// and cleared after a match.
        /// </summary>
        string _identificateCode;

        string _selectStyle;

        bool disabledPrintMemberWhenRecharge;

        /// <summary>
        /// 手机验证：验证码发往的手机号与顾客报的验证码
        /// </summary>
        string _identificateMobile, _identificateInput;

        /// <summary>
        /// 页面提示（没找到会员等）
        /// </summary>
        string message;

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // The comparison with InputQuery stops a re-render with the same route value from
            // searching again.
            if (!string.IsNullOrEmpty(Query) && Query != InputQuery)
            {
                InputQuery = Query;
                await Search();
            }
        }

        private async Task OnQueryKeyUp(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
            {
                await Search();
            }
        }

        /// <summary>
        /// 按手机号或卡号查会员：没有时提示，多个时选一个，多张卡时选一张
        /// </summary>
        private async Task Search()
        {
            message = null;
            var keyword = InputQuery?.Trim();
            if (string.IsNullOrEmpty(keyword))
            {
                message = "请输入手机号或会员卡号";
                return;
            }
            // Exactly eleven digits counts as a mobile number; anything else, for example 8800123
            // or A1234, is searched as a card number.
            var property = keyword.Length == 11 && keyword.All(char.IsDigit) ? "mobile" : "cardNo";
            // A failed call gives null, which is treated the same as no results.
            var result = await InvokeInLoading(() => Invoke(() => new MemberApi().QueryMemberInfoByMobile(property, keyword)), "查询会员...");
            var members = result?.ListData ?? new List<DALLALIN.RENRIRA.AndroidModel.Member>();
            // The previous selection is dropped before any dialog opens, so a search abandoned in
            // a picker leaves nothing selected.
            selectMember = null;
            selectCard = null;
            if (members.Count == 0)
            {
                message = $"没有找到会员：{keyword}";
                return;
            }
            var member = members[0];
            if (members.Count > 1)
            {
                // Reset so that closing the picker without choosing is detected below; the
                // callback sets it only when a member is picked.
                member = null;
                await AlertDialog.ShowDialog<SelectMemberDialogComp, DialogResult>(new DialogCompOption
                {
                    Title = "选择会员",
                    ComponentParamters = new Dictionary<string, object>
                    {
                        { nameof(SelectMemberDialogComp.Members), members },
                        { nameof(SelectMemberDialogComp.SelectMemberChanged), EventCallback.Factory.Create<DALLALIN.RENRIRA.AndroidModel.Member>(this, m => member = m) },
                    }
                });
                if (member == null)
                {
                    return;
                }
            }
            // 卡号查到的用那张卡；否则未退卡的卡只有一张时直接用，多张时选
            var cards = member.CardList?.Where(x => x.Status != 2).ToList() ?? new List<MemberCard>();
            // Matches the keyword against the card number or the face number, so a search by card
            // number skips the card picker.
            var card = cards.FirstOrDefault(x => x.CardNo == keyword || x.CardFaceNo == keyword);
            if (card == null && cards.Count > 1)
            {
                await AlertDialog.ShowDialog<SelectMemberCardDialogComp, DialogResult>(new DialogCompOption
                {
                    Title = "选择会员卡",
                    ComponentParamters = new Dictionary<string, object>
                    {
                        { nameof(SelectMemberCardDialogComp.Member), member },
                        { nameof(SelectMemberCardDialogComp.SelectCardChanged), EventCallback.Factory.Create<MemberCard>(this, c => card = c) },
                    }
                });
                if (card == null)
                {
                    return;
                }
            }
            // 卡都退了时仍显示会员（可以发新卡）
            card ??= cards.FirstOrDefault() ?? member.CardList?.FirstOrDefault();
            // Reached only after the fallback, which takes the first card of the full list when
            // every card was filtered out, so only a member with no cards at all gets this
            // message.
            if (card == null)
            {
                message = $"会员{member.Name}没有会员卡";
                return;
            }
            if (!string.IsNullOrEmpty(member.MemberLevelNo))
            {
                member.MemberLevel = MemberBusiness.Instance.GetMemberLevel(member.MemberLevelNo);
            }
            selectMember = member;
            await SelectCard(card);
            if (Module != 0)
            {
                // Forces a render with the selected member before the module is opened through the
                // panel reference; Module is cast directly to ModuleKeyCode.
                StateHasChanged();
                await refMemInfoPlan.OpenModule((ModuleKeyCode)Module);
            }
        }

        /// <summary>
        /// 选中会员卡：它作为会员的默认卡，卡的积分兑换设置随之生效
        /// </summary>
        private Task SelectCard(MemberCard card)
        {
            selectCard = card;
            selectMember.DefaultCard = card;
            // Each selection replaces the global settings object; the rate comes from the cached
            // line system setting, not from the card.
            GlobalStaticConfig.SelectedMemberCardSettings = new MemberCardSettings
            {
                integralExchangeRate = BusinessDataCache.Cache.GetLineSystemSet("member", "integralExchangeRate")
            };
            return Task.CompletedTask;
        }

        /// <summary>
        /// 手机验证：输入手机号，发验证码
        /// </summary>
        private async Task VerifyMobile()
        {
            var mobile = await AlertDialog.ShowDialog<MobileAuthDialogComp, string>(new DialogCompOption { Title = "手机验证", Size = Size.Small });
            if (string.IsNullOrEmpty(mobile))
            {
                return;
            }
            var result = await Invoke(() => new MemberApi().CheckMemberMessage(mobile));
            // Only a response containing a code starts verification; the new mobile replaces any
            // earlier one, and the customer's previous entry is cleared.
            if (result != null && result.TryGetValue("code", out var code))
            {
                _identificateMobile = mobile;
                _identificateCode = code;
                _identificateInput = null;
            }
        }

        /// <summary>
        /// 验证码对了，按该手机号查会员
        /// </summary>
        private async Task CheckCode()
        {
            // The trimmed entry is compared with the stored code exactly.
            if (_identificateInput?.Trim() != _identificateCode)
            {
                await AlertDialog.ShowErrorMessage("验证码不正确");
                return;
            }
            // The code is cleared once it has matched, so the same entry cannot match it again.
            _identificateCode = null;
            InputQuery = _identificateMobile;
            await Search();
        }

        private async Task SaleGiftCard()
        {
            // Opens the gift card sale dialog; its result is not used.
            await AlertDialog.ShowDialog<GiftCardSaleDialog, DialogResult>(new DialogCompOption { Title = "礼品卡" });
        }
    }
}
