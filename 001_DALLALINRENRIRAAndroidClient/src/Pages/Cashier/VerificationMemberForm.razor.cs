using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using Microsoft.AspNetCore.Components;
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class VerificationMemberForm : BaseDialog<DialogResult>
    {
       
        /// <summary>
        /// Member id from the caller; null when not set.
        /// </summary>
        [Parameter]
        public string MemberId { get; set; }
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// Starts null, not as an empty string.
        /// </summary>
        private string txtValue;
        protected override bool EnabledShortcutKey => true;
    }
}
