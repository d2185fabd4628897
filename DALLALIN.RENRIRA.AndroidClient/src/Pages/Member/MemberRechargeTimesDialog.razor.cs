/*
 * Recharges visit counts for one of a member's projects. OnInitializedAsync lists the cached
 * projects with their unit prices and selects the first one. Choosing a project loads its recharge
 * schemes and resets the counts. A scheme fills in the counts, gift counts, amounts and validity,
 * while counts entered by hand are priced at the project's unit price. Submit sends the request,
 * saves a local times-recharge order with its payment row, prints the ticket and closes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class MemberRechargeTimesDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        /// <summary>
        /// _canRecharge gates Submit. _freeRecharge marks a free scheme, for which nothing is
        /// charged and no pay type is required.
        /// </summary>
        bool _canRecharge, _freeRecharge;

        /// <summary>
        /// Blocks a second submit while one is running; it is reset in finally.
        /// </summary>
        bool _isRechargeing;


        /// <summary>
        /// TimesCountProject holds the model, while SelectedItemsForProject holds the SelectedItem
        /// form used by the select control.
        /// </summary>
        List<TimesCountProject> TimesCountProjects { get; set; }
        TimesCountProject TimesCountProject { get; set; }

        List<SelectedItem> SelectedItemsForProject { get; set; }

        SelectedItem SelectedItemForProject { get; set; }



        List<TimesCountScheme> TimesCountSchemes { get; set; }
        TimesCountScheme TimesCountScheme { get; set; }

        List<PayMode> PayModes { get; set; }


        PayMode PayMode { get; set; }

        Worker Worker { get; set; }

        int RechargeTimes { get; set; }

        decimal ReceivableAmount { get; set; }

        int GiftTimes { get; set; }

        int ValidDays { get; set; }


        /// <summary>
        /// Derived, not stored: RechargeTimes 10 plus GiftTimes 2 gives 12.
        /// </summary>
        int TotalTimes
        {
            get
            {
                return RechargeTimes + GiftTimes;
            }
        }

        /// <summary>
        /// Stored on its own and not recomputed from ReceivableAmount.
        /// </summary>
        decimal PayAmount { get; set; }

        DateTime EndDate { get; set; }

        string Descption { get; set; }


        /// <summary>
        /// Member and Card are supplied by the caller that opens the dialog.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            PayModes = MemberData.GetRechargePayModes();
            PayMode = PayModes.FirstOrDefault();
            TimesCountProjects = BusinessDataCache.Cache.TimesCountProjects ?? new List<TimesCountProject>();
            // Labels show the name and the price to two decimals; for example, a price of 25 shows
            // ￥25.00/次.
            SelectedItemsForProject = TimesCountProjects.Select(x => new SelectedItem(x.Id, $"{x.Name}（￥{x.Price:0.00}/次）")).ToList();
            TimesCountSchemes = new List<TimesCountScheme>();
            // With no projects the id is null, nothing is selected and no schemes are loaded.
            await SelectProject(SelectedItemsForProject.FirstOrDefault()?.Value);
        }

        /// <summary>
        /// 选项目：查该项目的充值方案，清空已填的次数
        /// </summary>
        private async Task SelectProject(string? projectId)
        {
            SelectedItemForProject = SelectedItemsForProject.FirstOrDefault(x => x.Value == projectId);
            TimesCountProject = TimesCountProjects.FirstOrDefault(x => x.Id == projectId);
            TimesCountScheme = null;
            _freeRecharge = false;
            // Returns to manual entry with zero times, which disables recharging until times are
            // entered.
            SetTimes(null);
            if (TimesCountProject != null)
            {
                // A failed query gives an empty scheme list; without a project, the previous list
                // stays.
                TimesCountSchemes = await Invoke(() => new MemberApi().QueryTimesCountRechargeScheme(Member.Id, TimesCountProject.Id)) ?? new List<TimesCountScheme>();
            }
        }

        /// <summary>
        /// 选方案：次数、赠送、金额、有效期按方案；再点一次取消方案，手工填次数
        /// </summary>
        private void SelectScheme(TimesCountScheme scheme)
        {
            // Uses reference equality: picking the selected scheme again toggles it off and
            // returns to manual entry.
            if (TimesCountScheme == scheme)
            {
                TimesCountScheme = null;
                _freeRecharge = false;
                SetTimes(null);
                return;
            }
            TimesCountScheme = scheme;
            _freeRecharge = scheme.FreeFlag == 1;
            RechargeTimes = scheme.RechargeQuantity;
            GiftTimes = scheme.GiftQuantity;
            ReceivableAmount = scheme.Amount;
            // For a free scheme, the receivable stays at the scheme amount while the pay amount
            // drops to 0.
            PayAmount = _freeRecharge ? 0 : scheme.Amount;
            ValidDays = scheme.ValidDays;
            // Today is midnight, so 30 valid days gives an end date exactly 30 days after today's
            // date.
            EndDate = DateTime.Today.AddDays(ValidDays);
            _canRecharge = RechargeTimes > 0;
        }

        /// <summary>
        /// 手工填次数：应收为次数乘单次价格
        /// </summary>
        private void SetTimes(string? value)
        {
            // Empty or unparsable input gives 0 times. For example, 5 times at a price of 12 sets
            // both the receivable and the pay amount to 60.
            RechargeTimes = int.TryParse(value, out var times) ? times : 0;
            GiftTimes = 0;
            ValidDays = 0;
            ReceivableAmount = RechargeTimes * (TimesCountProject?.Price ?? 0);
            PayAmount = ReceivableAmount;
            // Manual entry needs a project as well as a positive count; gift counts and validity
            // are cleared because only schemes supply them.
            _canRecharge = RechargeTimes > 0 && TimesCountProject != null;
        }

        private async Task SelectWorker()
        {
            Worker = await SelectWorkerDialogComp.Show(AlertDialog, "选择营业员", 1, Worker);
        }

        /// <summary>
        /// 计次充值：服务端加次数，本机保存计次充值单（交班汇总），打印计次充值小票
        /// </summary>
        public override async Task Submit()
        {
            if (!_canRecharge || _isRechargeing)
            {
                return;
            }
            if (!_freeRecharge && PayMode == null)
            {
                await AlertDialog.ShowErrorMessage("请选择付款方式");
                return;
            }
            _isRechargeing = true;
            try
            {
                // Re-derived here so that a free scheme always sends 0, whatever PayAmount holds.
                var payAmount = _freeRecharge ? 0 : PayAmount;
                var request = new MemberRechargeTimesRequest
                {
                    TradeNo = MemberBusiness.Instance.NewTradeNo(),
                    MemberId = Member.Id,
                    ProjectId = TimesCountProject.Id,
                    RechargeQuantity = RechargeTimes,
                    ProjectPrice = TimesCountProject.Price,
                    ActualAmount = payAmount,
                    GiftQuantity = GiftTimes,
                    FreeFlag = _freeRecharge ? 1 : 0,
                    PayTypeNo = PayMode?.No,
                    PayTypeName = PayMode?.Name,
                    SchemeId = TimesCountScheme?.Id,
                    Description = Descption,
                    SalesCode = Worker?.No,
                    SalesName = Worker?.Name,
                    ValiditeDays = ValidDays.ToString(),
                };
                // A null response returns early, and finally still clears the busy flag.
                var response = await Invoke(() => new MemberApi().MemberTimesRecharge(request));
                if (response == null)
                {
                    return;
                }
                // The order takes names and quantities from the server and falls back to the
                // request's trade number; it is marked as paid and recharged.
                var order = new MemberTimesRechargeOrder
                {
                    TradeNo = response.TradeNo ?? request.TradeNo,
                    ShiftId = BusinessConsts.Shift?.Id,
                    PayStatus = 1,
                    RechargeStatus = "1",
                    MemberName = Member.Name,
                    Mobile = Member.Mobile,
                    ProjectName = response.ProjectName,
                    RechargeQuantity = response.RechargeQuantity,
                    GiftQuantity = response.GiftQuantity,
                    TotalQuantity = response.TotalQuantity,
                    ActualAmount = payAmount,
                    PayTypeName = PayMode?.Name,
                    VoucherNo = response.VoucherNo,
                    Description = Descption,
                };
                var pays = new List<MemberTimesRechargeOrderPay>();
                // Free or zero-amount recharges save the order without a payment row.
                if (payAmount > 0)
                {
                    // PayMode is non-null here, because a positive amount means the non-free path,
                    // which already checked it.
                    pays.Add(new MemberTimesRechargeOrderPay { No = PayMode!.No, Name = PayMode.Name, PaidAmount = payAmount, VoucherNo = response.VoucherNo });
                }
                await MemberBusiness.Instance.SaveOrder(order, pays);
                await PrintHelper.PrintVipTimesRechargeTicket(PrintTicketEnum.会员计次充值, order);
                await Close(DialogResult.Yes);
            }
            finally
            {
                _isRechargeing = false;
            }
        }
    }
}
