using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class OrderDiscountDialogForm : BaseDialog<DialogResult>
    {
        BaseParameter selectedReason;

        BootstrapInput<string> discountInput;

        List<BaseParameter> resonDataSource;

        Components.ReasonControl reason;

        string discountValue;

        PromotionType _source;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
         
        AuthVModel _auth; 
        [Parameter] public AuthVModel auth { get => _auth; set => _auth = value; }

        OrderObject _orderObject; 
        [Parameter] public OrderObject orderObject { get => _orderObject; set => _orderObject = value; }
        protected override bool EnabledShortcutKey => true;
    }
}
