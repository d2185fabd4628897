using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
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
    }
}
