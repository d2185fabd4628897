using BootstrapBlazor.Components;
using Button = BootstrapBlazor.Components.Button;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class CardExchangeDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        bool showPasswordKeyboard;

        string password;

        string Value { get; set; }
        string newCardNo;

        Button btnSubmit;

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }

        [Parameter]
        public EventCallback<DALLALIN.RENRIRA.AndroidModel.MemberCard> CardChanged { get; set; }
    }
}
