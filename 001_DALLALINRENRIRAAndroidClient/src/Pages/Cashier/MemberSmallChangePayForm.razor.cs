using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    using Member = DALLALIN.RENRIRA.AndroidModel.Member;
    public partial class MemberSmallChangePayForm : BaseDialog<DialogResult>
    {
     
        bool PaymentVerify=false;

        string currentPayText;

        string cardNo;

        string smallChangeAmount;

        Member member;

        BootstrapInput<string> currentPayInput;

        EventCallback<decimal> OnAcceptClickEvent; [Parameter] public EventCallback<decimal> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
        OrderObject _orderObject;
        [Parameter] public OrderObject orderObject { get => _orderObject; set => _orderObject = value; }

        decimal _payAmount;

        [Parameter]
        public decimal payAmount { get => _payAmount; set => this._payAmount = value; }

          
        protected override bool EnabledShortcutKey => true;
    }
}
