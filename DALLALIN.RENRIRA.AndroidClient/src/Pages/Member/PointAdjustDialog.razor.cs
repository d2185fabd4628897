/*
 * Adds points to a member or deducts them. The direction radio and the entered amount both feed
 * Recalculate, which keeps a preview of the balance after the adjustment. Submit checks for a
 * positive amount and a reason, then calls the adjust API with the direction as 1 or 2. It prints
 * an adjustment slip showing the local balance before and the server-reported balance after, and
 * closes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using System.Numerics;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class PointAdjustDialog : BaseDialog<DialogResult>
    {
        
        /// <summary>
        /// Preset reasons; choosing 其他 makes Submit use customReason instead.
        /// </summary>
        List<string> reasonList;

        string selectReason, customReason;


        /// <summary>
        /// Text form of the entry; adjustPoint is nullable, so a missing value must be checked
        /// before use.
        /// </summary>
        string AdjustPointValue { get; set; }


        decimal? adjustPoint;

        IEnumerable<SelectedItem> radioItems;
        SelectedItem selectedRadioItem;

        /// <summary>
        /// Stored, not derived, so it must be recomputed whenever the adjustment or direction
        /// changes.
        /// </summary>
        decimal afterAdjustPoint;


        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            reasonList = new List<string> { "活动赠送", "积分补录", "积分扣减", "其他" };
            selectReason = reasonList[0];
            radioItems = new List<SelectedItem> { new("1", "增加"), new("2", "减少") };
            selectedRadioItem = radioItems.First();
            // The preview starts at the current balance because no amount has been entered yet.
            afterAdjustPoint = Member.Point;
        }

        private void SelectType(SelectedItem item)
        {
            selectedRadioItem = item;
            Recalculate();
        }

        private void SetPoint(string? value)
        {
            AdjustPointValue = value;
            // Unparsable input becomes null, which previews as 0 and fails the check in Submit.
            adjustPoint = decimal.TryParse(value, out var point) ? point : null;
            Recalculate();
        }

        /// <summary>
        /// 调整后积分：增加为当前积分加调整值，减少为减去调整值
        /// </summary>
        private void Recalculate()
        {
            var point = adjustPoint ?? 0;
            // Example: with a balance of 500 and an amount of 120, the preview is 380 for value 2
            // and 620 for value 1. The preview is not clamped at zero.
            afterAdjustPoint = selectedRadioItem.Value == "2" ? Member.Point - point : Member.Point + point;
        }

        /// <summary>
        /// 调整积分，打印积分调整单
        /// </summary>
        public override async Task Submit()
        {
            // Rejects missing, zero and negative amounts; the direction comes only from the radio.
            if (adjustPoint is null or <= 0)
            {
                await AlertDialog.ShowErrorMessage("请输入大于0的调整积分");
                return;
            }
            var reason = selectReason == "其他" ? customReason : selectReason;
            if (string.IsNullOrWhiteSpace(reason))
            {
                await AlertDialog.ShowErrorMessage("请输入调整原因");
                return;
            }
            // The radio value 1 or 2 is sent as the adjustment type.
            var type = int.Parse(selectedRadioItem.Value);
            var response = await Invoke(() => new MemberApi().MemberPointAdjust(Member.Id, reason, type, adjustPoint.Value));
            if (response == null)
            {
                return;
            }
            // The before balance is the member's local value, and the after balance is the
            // server's total.
            await PrintHelper.PrintPointAjustTicket(PrintTicketEnum.会员积分调整, "会员积分调整单", new Dictionary<string, string>
            {
                ["operat"] = selectedRadioItem.Text,
                ["point"] = adjustPoint.Value.ToString("0.##"),
                ["beforePoint"] = Member.Point.ToString("0.##"),
                ["afterPoint"] = response.TotalPoint.ToString("0.##"),
                ["cashier"] = BusinessConsts.WorkerName,
                ["posNo"] = BusinessConsts.PosNo,
                ["memberName"] = Member.Name,
                ["memberNo"] = Member.No,
                ["reason"] = reason,
                ["orderNo"] = response.OrderNo,
            });
            await Close(DialogResult.Yes);
        }
    }
}
