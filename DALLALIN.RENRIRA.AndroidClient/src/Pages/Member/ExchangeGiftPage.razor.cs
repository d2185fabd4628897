/*
 * Lets a member, found by the mobile number in the route, spend points on gifts. Load fetches the
 * member, the default card and the gift list, and resets every quantity and the point total to
 * zero. ChangeQuantity changes one gift and recomputes the selection and the points needed.
 * Exchange checks the points locally, submits the selected gifts, prints, confirms, clears the
 * password and calls Load again, so the member's points and the stock shown are refreshed.
 */
#pragma warning disable BL0007
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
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
    public partial class ExchangeGiftPage : BasePage
    {
        /// <summary>
        /// Bound from the {mobile} route segment. Blazor matches route parameters to properties
        /// without regard to case.
        /// </summary>
        [Parameter]
        public string Mobile { get; set; } = string.Empty;
        /// <summary>
        /// Sum of point cost times quantity over the selected gifts; kept current by ChangeQuantity
        /// and reset by Load.
        /// </summary>
        private decimal UsePoint { get; set; }
        private string Password { get; set; } = string.Empty;
        private List<MemberGiftInfo> Gifts = new();
        private List<MemberGiftInfo> SelectedGifts = new();
        /// <summary>
        /// The member page of this member: with Mobile "123" it is "member-index/123".
        /// </summary>
        private string ReturnUrl => "member-index/" + Mobile;
        /// <summary>
        /// Public but not a [Parameter], so neither the route nor a parent component sets it.
        /// </summary>
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = default!;
        private MemberCard Card { get; set; } = default!;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await Load();
        }

        /// <summary>
        /// 按手机号查会员与可兑换的礼品（兑换数量从0开始）
        /// </summary>
        private async Task Load()
        {
            // When no member is found, the gifts, selection and points keep their earlier values.
            Member = await Invoke(() => new MemberApi().QueryMemberInfo("mobile", Mobile));
            if (Member == null)
            {
                return;
            }
            Card = Member.DefaultCard;
            Gifts = await Invoke(() => new MemberApi().QueryMemberGiftInfoList(Member.Id)) ?? new();
            // Quantities start at zero, whatever the query returned.
            Gifts.ForEach(x => x.Quantity = 0);
            SelectedGifts = new();
            UsePoint = 0;
        }

        /// <summary>
        /// 改兑换数量（0到库存），重算使用积分
        /// </summary>
        private void ChangeQuantity(MemberGiftInfo gift, int step)
        {
            // Clamped between 0 and the gift's stock. With quantity 2 and stock 3, a step of +5
            // gives 3 and a step of -5 gives 0. A negative Stock makes Math.Clamp throw
            // ArgumentException.
            gift.Quantity = Math.Clamp(gift.Quantity + step, 0, gift.Stock);
            SelectedGifts = Gifts.Where(x => x.Quantity > 0).ToList();
            // Example: a 100-point gift ×2 and a 50-point gift ×1 give UsePoint 250.
            UsePoint = SelectedGifts.Sum(x => x.Point * x.Quantity);
        }

        /// <summary>
        /// 兑换：积分够时扣积分与库存，打印兑换礼品小票
        /// </summary>
        private async Task Exchange()
        {
            // Compared with the member's points as loaded by the last Load.
            if (UsePoint > Member.Point)
            {
                await AlertDialog.ShowErrorMessage($"积分不足：需要{UsePoint:0.##}，当前{Member.Point:0.##}");
                return;
            }
            // Quantity is cast to int for the request.
            var products = SelectedGifts.Select(x => new GiftExchangeProduct { Id = x.Id, Quantity = (int)x.Quantity }).ToList();
            var response = await Invoke(() => new MemberApi().MemberGiftExchangeProduct(Member.Id, Password, 0, products));
            if (response == null)
            {
                return;
            }
            // Printing uses the server response together with the local selection.
            await PrintHelper.PrintVipRechargeGift(PrintTicketEnum.会员兑换礼品, response, products, SelectedGifts, Member);
            await AlertDialog.ShowConfirm($"兑换成功，使用{response.ShouldPoint}积分，剩余{response.AftTotalPoint}积分", "提示", false);
            Password = string.Empty;
            // Reloads to show the new points and stock, and resets all quantities.
            await Load();
        }
    }
}
#pragma warning restore BL0007
