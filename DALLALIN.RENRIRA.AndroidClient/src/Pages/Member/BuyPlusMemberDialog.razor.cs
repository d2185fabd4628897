/*
 * Sells a paid (PLUS) membership to one member. On start it loads the recharge payment modes,
 * preselects the first, and loads schemes when a member was passed in. Without a member, Search
 * finds one by keyword and reloads the schemes. SelectScheme stores the chosen scheme and builds
 * its description, including the new expiry date. Submit builds one order from Member, Card,
 * Scheme and PayMode and uploads it; only after a non-null upload result does it save the order
 * locally, print the ticket and close with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 购买月卡对话框
    /// </summary>
    public partial class BuyPlusMemberDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// Set by the caller. Neither Member nor Card has a default, so each is null if the caller
        /// leaves it out.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }
        [Parameter]
        public MemberCard Card { get; set; }

        /// <summary>
        /// Text typed for Search; it is trimmed before both the length test and the query.
        /// </summary>
        private string Keyword { get; set; } = string.Empty;
        private List<PlusMemberRechargeScheme> Schemes { get; set; } = new List<PlusMemberRechargeScheme>();

        /// <summary>
        /// Null until a scheme is assigned, the same as PayMode below, so reads must check it
        /// first.
        /// </summary>
        private PlusMemberRechargeScheme? Scheme { get; set; }
        /// <summary>
        /// Written only by SelectScheme, so it stays empty until a scheme is picked.
        /// </summary>
        private string SchemeDesc { get; set; } = string.Empty;
        /// <summary>
        /// 付款方式
        /// </summary>
        private List<PayMode> PayModes { get; set; } = new List<PayMode>();
        /// <summary>
        /// 付款方式
        /// </summary>
        private PayMode? PayMode { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // PayMode is null when the list is empty, and Submit then stops with the payment-mode
            // error.
            PayModes = MemberData.GetRechargePayModes();
            PayMode = PayModes.FirstOrDefault();
            // LoadSchemes does nothing while Member is null, so Schemes stays an empty list.
            await LoadSchemes();
        }

        /// <summary>
        /// 没带会员打开时，按手机号或卡号查会员
        /// </summary>
        private async Task Search()
        {
            if (string.IsNullOrWhiteSpace(Keyword))
            {
                return;
            }
            // A trimmed keyword of exactly 11 characters is queried as a mobile number; any other
            // length, such as 10 or 12, is queried as a card number.
            var property = Keyword.Trim().Length == 11 ? "mobile" : "cardNo";
            // Card follows the new Member; a null result clears both, and LoadSchemes then leaves
            // Schemes as it was.
            Member = await Invoke(() => new MemberApi().QueryMemberInfo(property, Keyword.Trim()));
            Card = Member?.DefaultCard;
            await LoadSchemes();
        }

        private async Task LoadSchemes()
        {
            if (Member != null)
            {
                // A null scheme list becomes an empty list.
                Schemes = await Invoke(() => new MemberApi().PlusMemberRechargeSchemeQuery(Member.Id)) ?? new();
            }
        }

        /// <summary>
        /// 选方案：说明有效天数、售价、赠送积分和购买后的到期日
        /// </summary>
        private void SelectScheme(PlusMemberRechargeScheme scheme)
        {
            Scheme = scheme;
            // Member is read without a null check, so this relies on schemes loading only once a
            // member is set. If the current PLUS end date parses and is after today, the new
            // period starts there, otherwise today. Example: a membership ending in 10 days plus a
            // 30-day scheme expires 40 days from today; one that is expired or unparseable expires
            // 30 days from today.
            var start = DateTime.TryParse(Member.PlusEndDateStr, out var end) && end > DateTime.Today ? end : DateTime.Today;
            SchemeDesc = $"{scheme.DetailName}：{scheme.EffectiveDay}天，售价{scheme.Price:0.00}，赠送{scheme.AddPoint:0.##}积分，到期日{start.AddDays(scheme.EffectiveDay):yyyy-MM-dd}";
        }

        /// <summary>
        /// 购买付费会员：上传购买单，本机保存（交班汇总），打印购买小票
        /// </summary>
        public override async Task Submit()
        {
            // Returns without a message when no scheme or member is set.
            if (Scheme == null || Member == null)
            {
                return;
            }
            if (PayMode == null)
            {
                await AlertDialog.ShowErrorMessage("请选择付款方式");
                return;
            }
            // Sale, receivable and paid amounts all equal the scheme price, with no discount.
            // Points after purchase are current plus gift: 100 points plus a 50-point gift give
            // AftPoint 150.
            var order = new PlusMemberRechargeOrder
            {
                Id = MemberBusiness.Instance.GenerateId().ToString(),
                TradeNo = MemberBusiness.Instance.NewTradeNo(),
                ShiftId = BusinessConsts.Shift?.Id,
                PaymentStatus = 1,
                OrderStatus = "1",
                PlusProgrammeId = Scheme.Id,
                PlusDetailId = Scheme.DetailId,
                MemberId = Member.Id,
                MemberNo = Member.No,
                MemberName = Member.Name,
                MemberMobileNo = Member.Mobile,
                CardFaceNo = Card?.CardFaceNo,
                SaleAmount = Scheme.Price,
                ReceivableAmount = Scheme.Price,
                DiscountAmount = 0,
                PaidAmount = Scheme.Price,
                PrePoint = Member.Point,
                AddPoint = Scheme.AddPoint,
                AftPoint = Member.Point + Scheme.AddPoint,
                Pays = new List<PlusMemberRechargeOrderPay> { new() { No = PayMode.No, Name = PayMode.Name, PaidAmount = Scheme.Price } },
            };
            // The client id is the same generated id as the order itself.
            order.ClientId = order.Id;
            // A null upload result returns before the local save and print, leaving the dialog
            // open.
            if (await Invoke(() => new MemberApi().PlusMemberRecharge(order)) == null)
            {
                return;
            }
            // Saved locally only after the server accepted the order.
            await MemberBusiness.Instance.SaveOrder(order, order.Pays);
            await PrintHelper.PrintPlusRechargeTicket(PrintTicketEnum.购买PLUS会员, order.TradeNo, order, Scheme, Member);
            await Close(DialogResult.Yes);
        }
    }

}
