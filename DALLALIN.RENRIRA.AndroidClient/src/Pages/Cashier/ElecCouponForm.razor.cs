/*
 * Dialog for picking electronic coupons. Toggle adds or removes a coupon in the selection and
 * reports each click to the parent through OnElecCouponClick. Submit refuses an empty selection
 * with an error; otherwise it hands a copy of the selection to OnAcceptClick and closes with
 * DialogResult.Yes.
 */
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

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Each dialog instance starts with no coupons selected; Toggle and Submit depend on
            // this list existing.
            _selectCoupons = new List<ElecCoupon>();
        }

        /// <summary>
        /// 选中或取消一张券
        /// </summary>
        private async Task Toggle(ElecCoupon coupon)
        {
            // Remove returns false when the coupon is not in the list, so one call both unselects
            // a selected coupon and tells that an unselected one must be added.
            if (!_selectCoupons.Remove(coupon))
            {
                _selectCoupons.Add(coupon);
            }
            await OnElecCouponClick.InvokeAsync(coupon);
        }

        /// <summary>
        /// 使用选中的券
        /// </summary>
        public override async Task Submit()
        {
            if (_selectCoupons.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择电子券");
                return;
            }
            // ToList hands over a copy, so the parent's list is not changed by anything done later
            // to this selection.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, _selectCoupons.ToList()));
            await Close(DialogResult.Yes);
        }
    }
}
