/*
 * Edits the rounding-off settings for whole bills and single products. OnInitialized builds one
 * option per MalingEnums value, each with a worked example on 12.36, then reads the saved rules
 * and flags. Save writes the six maling-group values and sends MALING_CHANGE.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-maling")]
    public partial class MalingSetting:BaseComponent
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// Each value is turned into text once, at construction, through ToString.
        /// </summary>
        string enableBillML = UserConfig.BILL_ML_TYPE.ToString();

        /// <summary>
        /// Holds the text of a value and is compared with bool.TrueString on save.
        /// </summary>
        string enableProductML = UserConfig.PRODUCT_ML_TYPE.ToString();

        List<MLItem> billMLItems = new List<MLItem>();

        List<MLItem> productMLItems = new List<MLItem>();

        bool cart_show_single_maling = false;

        bool pay_real_amount_except_cash = false;

        string billMLType = "";

        string productMLType = "";

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // 每种抹零规则一项，说明为 12.36 按该规则的应收
            var items = Enum.GetValues<MalingEnums>().Select(rule => new MLItem
            {
                Value = rule.ToString(),
                Text = rule.ToString(),
                Description = $"例：12.36 → {12.36m - OrderBusiness.CalculateMaling(rule, 12.36m):0.00}",
            }).ToList();
            // Both pickers share the same list instance.
            billMLItems = items;
            productMLItems = items;
            // Reads the saved rule name through RuleName.
            billMLType = RuleName(BusinessConsts.MALING_RULE);
            productMLType = RuleName(BusinessConsts.MALING_SINGLE_RULE);
            cart_show_single_maling = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.CART_SHOW_SINGLE_MALING);
            pay_real_amount_except_cash = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.PAY_REAL_AMOUNT_EXCEPT_CASH);
        }

        /// <summary>
        /// 保存的抹零规则（按名称或数值保存，读不出时为第一种）
        /// </summary>
        static string RuleName(string key)
        {
            // TryParse accepts a name or a number; on failure rule holds the enum's zero value.
            Enum.TryParse<MalingEnums>(BusinessDataCache.Cache.GetConfigStringValue(key), out var rule);
            return rule.ToString();
        }

        /// <summary>
        /// 保存抹零设置（maling 分组），收银结账按它计算抹零
        /// </summary>
        private async Task Save()
        {
            // Only the exact text "True" saves "1"; anything else saves "0".
            var values = new Dictionary<string, string>()
            {
                { BusinessConsts.MALING_ENABLE, enableBillML == bool.TrueString ? "1" : "0" },
                { BusinessConsts.MALING_RULE, billMLType },
                { BusinessConsts.MALING_SINGLE_ENABLE, enableProductML == bool.TrueString ? "1" : "0" },
                { BusinessConsts.MALING_SINGLE_RULE, productMLType },
                { BusinessConsts.CART_SHOW_SINGLE_MALING, cart_show_single_maling ? "1" : "0" },
                { BusinessConsts.PAY_REAL_AMOUNT_EXCEPT_CASH, pay_real_amount_except_cash ? "1" : "0" },
            };
            foreach (var item in values)
            {
                // Saved one key at a time.
                await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.MALING_GROUP, item.Key, item.Value));
            }
            // Sent after all values are saved.
            await EventsManager.MsgEvent.Send(BusinessConsts.MALING_CHANGE, null);
            await AlertDialog.ShowConfirm("抹零设置已保存", "提示", false);
        }

        /// <summary>
        /// This adds a Description to SelectedItem, and Description has no initializer.
        /// </summary>
        public class MLItem : SelectedItem
        {
            /// <summary>
            /// Example text shown with the option.
            /// </summary>
            public string Description { get; set; }

        }

    }

}
