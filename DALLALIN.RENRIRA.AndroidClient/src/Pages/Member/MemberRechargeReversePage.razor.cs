/*
 * Reverses one stored-value recharge on a card. OnInitializedAsync loads the member by the route
 * card number, finds the matching card by number or face number, then loads the card's recharge
 * scheme and the first page of records. Select copies the chosen record's amounts and looks up its
 * gift points. Reverse asks for confirmation, calls the reverse API, saves a negative recharge
 * order locally, prints a ticket, updates the card balance and reloads the records. If the member
 * or card is not found, nothing else loads.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using Size = BootstrapBlazor.Components.Size;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    [Route("/member-recharge-reverse/{cardNo}")]
    public partial class MemberRechargeReversePage : DALLALIN.RENRIRA.AndroidClient.Shared.BasePage
    {
        /// <summary>
        /// Blazor matches route parameters without regard to case, so {cardNo} binds here.
        /// </summary>
        [Parameter]
        public string CardNo { get; set; }



        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        MemberCard Card { get; set; }

        string RechargeNo { get; set; }

        List<PayMode> PayModes { get; set; }

        decimal Amount { get; set; }

        decimal GiftAmount { get; set; }

        /// <summary>
        /// Derived on every read, never stored: Amount 100 plus GiftAmount 20 gives 120.
        /// </summary>
        decimal TotalAmount => Amount + GiftAmount;

        decimal GiftPoint { get; set; }

        PayMode PayMode { get; set; }

        Worker Worker { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Holds records of this card only, filtered on the client from the member's page of
        /// records.
        /// </summary>
        List<MemberRechargeOrderVModel> listData;

        MemberRechargeOrderVModel SelectRechargeOrder { get; set; }

        int pageCount, pageIndex, pageSize;
        string  ReturnUrl { get; }

        bool isLoading;


        /// <summary>
        /// Holds the same record as SelectRechargeOrder; the two are always set and cleared
        /// together.
        /// </summary>
        MemberRechargeOrderVModel selectOrder;


        MemberCardRechargeSchemeResponse RechargeScheme { get; set; }

        public MemberRechargeReversePage()
        {
            ReturnUrl = "/member-index";
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Records are requested from page 1, ten per page.
            pageIndex = pageCount = 1;
            pageSize = 10;
            PayModes = MemberData.GetRechargePayModes();
            PayMode = PayModes.FirstOrDefault();
            Member = await Invoke(() => new MemberApi().QueryMemberInfo("cardNo", CardNo));
            // The route value may be either the card number or the face number.
            Card = Member?.CardList?.FirstOrDefault(x => x.CardNo == CardNo || x.CardFaceNo == CardNo);
            if (Member == null || Card == null)
            {
                return;
            }
            // The found card becomes the member's default before the scheme lookup.
            Member.DefaultCard = Card;
            RechargeScheme = await Invoke(() => new MemberApi().QueryMemberCardRechargeScheme(Card.CardNo));
            await LoadRecords();
        }

        /// <summary>
        /// 本店最近的充值记录中这张卡的（可按交易号查）
        /// </summary>
        private async Task LoadRecords()
        {
            if (Card == null)
            {
                return;
            }
            isLoading = true;
            try
            {
                // Member.Id must parse as a long. RechargeNo is trimmed and sent as an empty
                // string when unset.
                var result = await Invoke(() => new MemberApi().MemberRechargeRecordList(long.Parse(Member.Id), pageIndex, pageSize, RechargeNo?.Trim() ?? ""));
                // The server query is per member, so records of the member's other cards are
                // dropped here, and a page can show fewer than pageSize rows.
                listData = result?.ListData?.Where(x => x.cardNo == Card.CardNo).Cast<MemberRechargeOrderVModel>().ToList() ?? new List<MemberRechargeOrderVModel>();
                // Reloading always clears the selection, so a further reversal needs a new pick.
                selectOrder = SelectRechargeOrder = null;
            }
            finally
            {
                isLoading = false;
            }
        }

        /// <summary>
        /// 选一笔充值：冲正它的充值与赠送金额，和方案给这笔充值的赠送积分
        /// </summary>
        private void Select(MemberRechargeOrderVModel order)
        {
            selectOrder = SelectRechargeOrder = order;
            Amount = order.chargeAmount;
            GiftAmount = order.giftAmount;
            // Gift points come from the scheme tier with the highest start amount not above the
            // recharge. With tiers at 100 and 500, a recharge of 300 takes the 100 tier. Below
            // every tier, or with no scheme, the value is 0.
            GiftPoint = RechargeScheme?.detailList?.Where(x => x.startAmount <= order.chargeAmount).OrderByDescending(x => x.startAmount).FirstOrDefault()?.giftPointValue ?? 0;
        }

        private async Task SelectWorker()
        {
            Worker = await SelectWorkerDialogComp.Show(AlertDialog, "选择营业员", 1, Worker);
        }

        /// <summary>
        /// 冲正：确认后服务端扣回，本机记一笔负的充值单（交班扣减），打印冲正小票
        /// </summary>
        private async Task Reverse()
        {
            // Captured before the confirm dialog, so the reversal uses the record that was
            // selected when the action started.
            var order = SelectRechargeOrder;
            if (order == null)
            {
                return;
            }
            if (PayMode == null)
            {
                await AlertDialog.ShowErrorMessage("请选择退款方式");
                return;
            }
            var confirm = await AlertDialog.ShowDialog<ConfirmDialogComp, DialogResult>(new DialogCompOption
            {
                Title = "充值冲正",
                Size = Size.Small,
                ComponentParamters = new Dictionary<string, object>
                {
                    { nameof(ConfirmDialogComp.MessageFragment), ConfirmFragment },
                    { nameof(ConfirmDialogComp.ShowCancel), true },
                    { nameof(ConfirmDialogComp.ShowConfirm), true },
                    { nameof(ConfirmDialogComp.ConfirmText), "冲正" },
                    { nameof(ConfirmDialogComp.CancelText), "取消" },
                }
            });
            if (confirm != DialogResult.Yes)
            {
                return;
            }
            // The server receives the record's actual paid amount and the gift amount shown on the
            // page; the worker fields and description default to empty strings.
            var response = await Invoke(() => new MemberApi().MemberCardRechargeReverse(order.voucherNo, order.actualAmount, GiftAmount, PayMode.No, PayMode.Name, Worker?.No ?? "", Worker?.Name ?? "", Description ?? ""));
            if (response == null)
            {
                return;
            }
            // The local order stores the negated actual amount, for example -100.00 for a 100.00
            // recharge.
            await MemberBusiness.Instance.SaveCardRechargeOrder(response, -order.actualAmount, PayMode, Description);
            await PrintHelper.PrintVipRechargeErrorTicket(PrintTicketEnum.会员卡错冲小票, new Dictionary<string, object>
            {
                ["phone"] = MemberBusiness.Instance.GetMemberMobileShow(Member.Mobile),
                ["memberName"] = Member.Name ?? "",
                ["cardNo"] = Card.CardNo,
                ["remark"] = Description ?? "",
                ["amount"] = order.actualAmount.ToString("0.00"),
                ["giftAmount"] = GiftAmount.ToString("0.00"),
                ["preAmount"] = response.PreAmount.ToString("0.00"),
                ["aftAmount"] = response.AftAmount.ToString("0.00"),
                ["orderNo"] = response.VoucherNo,
            });
            // Updates the in-memory card balance from the response only after printing.
            Card.TotalAmount = response.AftAmount;
            await AlertDialog.ShowConfirm($"已冲正，卡余额{response.AftAmount:0.00}", "提示", false);
            await LoadRecords();
        }


        /// <summary>
        /// False while no scheme is loaded, so a null RechargeScheme never throws here.
        /// </summary>
        bool IsFreeRecharge
        {
            get
            {
                return RechargeScheme != null && RechargeScheme.isFreeRecharge;
            }
        }

        /// <summary>
        /// Built fresh on each read, so IsFreeRecharge is checked at render time. The red warning
        /// that free visits are reclaimed too appears only for free-recharge schemes.
        /// </summary>
        RenderFragment ConfirmFragment
        {
            get
            {
                return builder =>
                {
                    // Sequence numbers 0 to 6 are fixed literals that render diffing relies on;
                    // keep them unique and constant when adding elements.
                    builder.OpenElement(0, "div");
                    builder.OpenElement(1, "BodyContent");
                    builder.AddContent(2, "确定要冲正此会员卡充值记录吗？");
                    if (IsFreeRecharge)
                    {
                        builder.OpenElement(3, "div");
                        builder.AddAttribute(4, "class", "mt-3");
                        builder.AddAttribute(5, "style", "color:red");
                        builder.AddContent(6, "冲正充值后，充值的免费次数也将会被同时冲正回收。");
                        // Closes the inner div, opened only in the free-recharge case; the two
                        // closes below always match the outer elements.
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                };
            }
        }
    }
}
