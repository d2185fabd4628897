/*
 * Converts a member's points into stored value at the card's exchange rate. OnInitialized parses
 * the rate from the shared card settings and starts in the all-points mode. Each change of mode or
 * value runs Recalculate, which turns the entry into a whole-unit amount and the points it costs.
 * Submit checks that preview, sends the raw entry and the mode to the server, prints the exchange
 * ticket and closes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Numerics;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class PointExchangeAmountDialog : BaseDialog<DialogResult>
    {
        string placeHolder;

        bool showPasswordKeyboard;

        string? password;

        /// <summary>
        /// Text form of the entry; pointValue is nullable, so a missing value must be checked
        /// before use.
        /// </summary>
        string PointValue { get; set; }

        string KeyboardInput { get; set; }

        decimal? pointValue;

        IEnumerable<SelectedItem> radioItems;
        SelectedItem selectedRadioItem;

        /// <summary>
        /// Read from the shared card settings on every access, so it stays a string rate and
        /// follows any change to them.
        /// </summary>
        string ExchangePercent => SelectedMemberCardSettings.integralExchangeRate;


        /// <summary>
        /// All four start at 0 until set.
        /// </summary>
        decimal pointSetValue, moneySetValue ,exchangePoint, exchangeMoney;




        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            radioItems = new List<SelectedItem> { new("1", "按金额"), new("2", "按比例"), new("3", "按积分"), new("4", "全部积分") };
            // The last option, all points, is the default.
            selectedRadioItem = radioItems.Last();
            // 兑换比例“积分:金额”，只写积分时为兑1元所需积分
            var rate = (ExchangePercent ?? string.Empty).Split(':', '：');
            // A rate of 200:1 gives 200 points per unit of money. A missing, unparsable or
            // non-positive point part falls back to 100, and the money part falls back to 1.
            pointSetValue = decimal.TryParse(rate[0], out var point) && point > 0 ? point : 100;
            moneySetValue = rate.Length > 1 && decimal.TryParse(rate[1], out var money) && money > 0 ? money : 1;
            showPasswordKeyboard = true;
            Recalculate();
        }

        private void SelectType(SelectedItem item)
        {
            selectedRadioItem = item;
            placeHolder = item.Value switch { "1" => "兑换金额", "2" => "兑换积分的百分比", "3" => "兑换积分", _ => "" };
            SetValue(null);
        }

        private void SetValue(string? value)
        {
            PointValue = value;
            pointValue = decimal.TryParse(value, out var v) ? v : null;
            Recalculate();
        }

        /// <summary>
        /// 兑换预览：按方式算出要用的积分，只兑整元，积分按整元折回
        /// </summary>
        private void Recalculate()
        {
            var value = pointValue ?? 0;
            // With a rate of 100:1 and a balance of 1250: mode 1 with value 8 needs 800 points,
            // mode 2 with value 50 gives floor(625) = 625, mode 3 uses the value as entered, and
            // mode 4 uses all 1250.
            var point = selectedRadioItem.Value switch
            {
                "1" => value * pointSetValue / moneySetValue,
                "2" => Math.Floor(Member.Point * value / 100),
                "3" => value,
                _ => Member.Point,
            };
            // Only whole units are exchanged, and the points are recomputed from them: 1250 points
            // at 100:1 give 12, which cost 1200 points.
            exchangeMoney = Math.Floor(point * moneySetValue / pointSetValue);
            exchangePoint = exchangeMoney * pointSetValue / moneySetValue;
        }

        /// <summary>
        /// 积分兑储值，打印兑换小票
        /// </summary>
        public override async Task Submit()
        {
            // In modes 1 to 3, an empty entry counts as 0 and is stopped here.
            if (exchangeMoney <= 0)
            {
                await AlertDialog.ShowErrorMessage("可兑换的金额为0");
                return;
            }
            // Reached when the entry asks for more points than the member holds, which can happen
            // in modes 1 and 3.
            if (exchangePoint > Member.Point)
            {
                await AlertDialog.ShowErrorMessage("积分不足");
                return;
            }
            var type = int.Parse(selectedRadioItem.Value);
            // The server receives the raw entry and the mode rather than the previewed amounts;
            // the last argument is 0 while the password keyboard is shown and 1 otherwise.
            var response = await Invoke(() => new MemberApi().MemberGiftExchangeAmount(Card.CardNo, password ?? "", pointValue ?? 0, type, "积分兑换储值", showPasswordKeyboard ? 0 : 1));
            if (response == null)
            {
                return;
            }
            await PrintHelper.PrintVipRechargeAmount(PrintTicketEnum.会员兑换储值, response, selectedRadioItem.Text, ExchangePercent, Member);
            await Close(DialogResult.Yes);
        }
    }
}
