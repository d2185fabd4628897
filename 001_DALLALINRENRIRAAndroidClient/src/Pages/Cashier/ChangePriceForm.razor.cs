using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ChangePriceForm : BaseDialog<DialogResult>
    {
        /// <summary>
        /// The price arrives as text, but OnAcceptClick hands a decimal back to the caller.
        /// </summary>
        [Parameter]public string Price { get; set; }
        [Parameter]public EventCallback<decimal> OnAcceptClick { get;set; }
        [Parameter]public EventCallback OnCancelClick { get; set; }

        protected override bool EnabledShortcutKey => true;
    }
}
