/*
 * Shows and edits the store's takeout settings: serving time, business status and the auto-accept
 * switch. The switch lives in local config and is read at startup, before the server is asked for
 * the store record. The business status is changed on the server, and the value the server returns
 * is the one shown.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
    /// <summary>
    /// 店铺信息
    /// </summary>
    public partial class TakeoutShopManager : BaseComponent
    {
        /// <summary>
        /// 出餐时间
        /// </summary>
        private string servingTime { get; set; } = "";
        /// <summary>
        /// 自动验证
        /// </summary>
        private bool autoConfirm { get; set; } = false;
        /// <summary>
        /// 营业状态
        /// </summary>
        private int mallBusinessFlag { get; set; } = 0;
        /// <summary>
        /// 营业状态
        /// </summary>
        private int mallStoreFlag { get; set; } = 0;
        /// <summary>
        /// BasePage does all of the initialization. servingTime starts empty, autoConfirm starts
        /// false, and both flags start at 0.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Read before the server call, so the switch shows the stored value even when no store
            // record comes back.
            autoConfirm = BusinessDataCache.Cache.GlobalConfigBoolValue(AutoConfirmKey);
            var store = await Invoke(async () => (await new TakeoutApi().WeiDianPoiInfo()).ListData?.FirstOrDefault());
            // Without a store record, the fields keep their defaults: an empty serving time and
            // both flags at 0.
            if (store != null)
            {
                servingTime = store.ServingTime;
                mallBusinessFlag = store.MallBusinessFlag;
                mallStoreFlag = store.MallStoreFlag;
            }
        }

        /// <summary>
        /// 自动接单的配置（MqttJob 收到新订单时读取）
        /// </summary>
        private const string AutoConfirmKey = "weidian_confirm_auto";

        /// <summary>
        /// 切换营业状态
        /// </summary>
        private async Task ChangeBusiness()
        {
            // Only 1 counts as open: 1 sends 0, and any other value, such as 0, sends 1.
            var store = await InvokeInLoading(() => new TakeoutApi().WeiDianPoiUpdate(mallBusinessFlag == 1 ? 0 : 1));
            if (store != null)
            {
                // The flag is taken from the server's reply rather than set to the value sent.
                mallBusinessFlag = store.MallBusinessFlag;
            }
        }

        private async Task ChangeAutoConfirm(ChangeEventArgs e)
        {
            // A non-bool value, such as null, turns the switch off.
            autoConfirm = e.Value is bool value && value;
            await BusinessDataCache.Cache.SaveConfig("weidian", AutoConfirmKey, autoConfirm ? "1" : "0");
        }
    }
}
