/*
 * Dialog that looks up one electronic coupon for the order's member by the number typed or
 * scanned. A found coupon goes to the caller through OnAcceptClick, and then the dialog closes
 * with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SearchElecCouponForm : BaseDialog<DialogResult> ,IDisposable
    {
        bool checkd = false;
        string valueText = "";
        string placeHoder = "请输入序列号的别9位，提示“输入9位可用“的内容。";
        bool coupon_pay_forbidden_direct_amount = false;

        [Parameter]public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        [Parameter]public OrderObject orderObject { get;set; }
        string searchKey = string.Empty;

        [Parameter] public decimal amount { get; set; }

        protected override bool EnabledShortcutKey => true;

        public void Dispose()
        {
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Replaces the field's initial text, so this is the hint the input shows.
            placeHoder = "请输入或扫描电子券的券号";
            // A missing config entry reads as false.
            coupon_pay_forbidden_direct_amount = BusinessDataCache.Cache.GlobalConfigBoolValue("coupon_pay_forbidden_direct_amount", false);
        }

        /// <summary>
        /// 按券号查询可用的电子券，找到的交回
        /// </summary>
        public override async Task Submit()
        {
            // Trimming keeps surrounding spaces from scanning or typing out of the query; null
            // input stays null and is caught below.
            searchKey = valueText?.Trim();
            if (string.IsNullOrEmpty(searchKey))
            {
                await AlertDialog.ShowErrorMessage("请输入券号");
                return;
            }
            checkd = true;
            // checkd is raised around the call, and the member id is null when no order is set.
            var response = await Invoke(() => new DALLALIN.RENRIRA.AndroidBusiness.Apis.MemberApi().ElecCouponList(orderObject?.MemberId, searchKey, 1, 1, 10));
            checkd = false;
            var coupon = response?.list?.FirstOrDefault();
            // A response with no entries means the number matched nothing usable; when several
            // come back, the first is taken.
            if (response != null && coupon == null)
            {
                await AlertDialog.ShowErrorMessage($"电子券[{searchKey}]不存在或不可用");
                return;
            }
            // A null response ends here without a message.
            if (coupon == null)
            {
                return;
            }
            // The caller receives the coupon before the dialog closes.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, coupon));
            await Close(DialogResult.Yes);
        }
    }
}
