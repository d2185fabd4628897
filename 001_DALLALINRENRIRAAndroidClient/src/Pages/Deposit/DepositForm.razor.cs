using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public class DepositForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        [Parameter]
        public OrderItem orderItem { get; set; }

        /// <summary>
        /// Both numbers start at zero until they are assigned.
        /// </summary>
        decimal quantity;

        decimal value;

        string productName;
    }
}
