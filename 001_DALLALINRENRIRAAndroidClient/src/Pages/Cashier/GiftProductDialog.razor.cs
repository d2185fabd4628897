using Microsoft.AspNetCore.Components;


using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class GiftProductDialog : BaseDialog<DialogResult>
    {
        BaseParameter selectedReason;

        List<BaseParameter> resonDataSource;

        Components.ReasonControl reason;
        OrderItem _orderItem;

        EventCallback<Tuple<decimal,string>> OnAcceptClickEvent; [Parameter] public EventCallback<Tuple<decimal, string>> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
        [Parameter] public EventCallback OnCancelClick { get; set; }
        [Parameter] public OrderItem OrderItem { get => _orderItem; set => _orderItem = value; }
        protected override bool EnabledShortcutKey => true;
    }
}
