using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class DiscountDialog : BaseDialog<DialogResult>
    {
        BaseParameter selectedReason;
        Components.ReasonControl reason;
        List<BaseParameter> resonDataSource;

        string restoreText;

        string discountValue;

        PromotionType _source;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        AuthVModel _auth;
        [Parameter] public AuthVModel auth { get => _auth; set => _auth = value; }

        OrderItem _orderItem;
        [Parameter] public OrderItem orderItem { get => _orderItem; set => _orderItem = value; }
        protected override bool EnabledShortcutKey => true;

        public Task OnClose(DialogResult result) => Task.CompletedTask;
    }
}
