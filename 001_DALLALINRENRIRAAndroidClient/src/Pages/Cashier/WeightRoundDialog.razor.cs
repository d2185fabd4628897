using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class WeightRoundDialog : BaseDialog<DialogResult>, IDisposable
    {
        private decimal lastWeight;
        protected override bool EnabledShortcutKey => true;

        WeightRoundTypeEnum  _roundType = 0;
 
        string name;

        decimal price;

        decimal amount;

        decimal quantity;

        decimal roundAmount;

        Worker worker;
        string tabKey = RandomNumberQuerySnProvider.Next(999).ToString();

        string noticeSalePriceLtMinPrice;

        string noticSalePriceMiniPurPrice;

        string disallowSalePrice;

        string disallowPurPrice;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent;[Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        OrderItem _orderItem;
        [Parameter] public OrderItem OrderItem { get => _orderItem; set => _orderItem = value; }

        public void Dispose()
        {
        }
    }
}
