using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class PointPayForm : BaseDialog<DialogResult>
    {
        string blanceText,amountText,rateText;
        decimal exchangeRate;
        string pointText,pwdText;

        List<LineSystemSet> systemSets;
        DALLALIN.RENRIRA.AndroidModel.Member member;
        /// <summary>
        /// null! only silences the nullable warning. The value is still null until the parent
        /// passes orderObject.
        /// </summary>
        [Parameter]public OrderObject orderObject { get; set; } = null!;
        /// <summary>
        /// blance defaults to 0 when the parent omits it.
        /// </summary>
        [Parameter] public decimal blance { get; set; } = 0;
        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptButtonClick{get;set;}
        bool btnDisabled;

        BootstrapInput<string> pointInput, pwdInput;
        bool _isNp = false;

        protected override bool EnabledShortcutKey => true;
    }
}
