using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class QuantityDialog : BaseDialog<DialogResult>
    {

        bool disable = false;
        string _quantity;

        int _weightFlag;

        EventCallback<decimal> OnAcceptClickEvent; [Parameter] public EventCallback<decimal> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        [Parameter]
        public string Quantity { get => _quantity; set => _quantity = value; }

        [Parameter]
        public int WeightFlag { get => _weightFlag; set => _weightFlag = value; }


         
        [Parameter] public EventCallback OnCancelClick { get; set; }

        protected override bool EnabledShortcutKey => true;
    }
}
