using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ElecCouponForm : BaseDialog<DialogResult>
    {
        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        OrderObject _orderObject;
        [Parameter] public OrderObject orderObject { get => _orderObject; set => _orderObject = value; }

        List<ElecCoupon> coupons;
        [Parameter] public List<ElecCoupon> elecCoupons { get => coupons; set => coupons = value; }

        EventCallback<ElecCoupon> OnElecCouponClickEvent; [Parameter] public EventCallback<ElecCoupon> OnElecCouponClick { get => OnElecCouponClickEvent; set => OnElecCouponClickEvent = value; }
        public List<ElecCoupon> _selectCoupons;
        protected override bool EnabledShortcutKey => true;

        string searchText;
    }
}
