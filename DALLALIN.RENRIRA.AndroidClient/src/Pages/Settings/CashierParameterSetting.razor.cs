/*
 * Loads cashier, advanced and print options from the global config into fields and writes them
 * back on save. OnInitialized reads each flag through the local helper B, reads three counters
 * with their own defaults and unpacks the shift-over reconciliation flags from a JSON value. Save
 * turns every flag into "1" or "0", packs the shift-over flags back into JSON and saves each
 * group, key and value in order. Load and save use the same keys, so a key added on one side must
 * also be added on the other.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-caishierparameter")]
    public partial class CashierParameterSetting : BasePage
    {  
        #region Fields
        [Inject]
        private BusinessDataService businessDataService { get; set; }

        /// <summary>
        /// This is a get-only auto property, so only a constructor can give it a value.
        /// </summary>
        private Microsoft.AspNetCore.Components.RenderFragment ConfirmFragment { get; }

        private BootstrapBlazor.Components.Checkbox<Boolean> chkFullPay;

        /// <summary>
        /// This is the only public option; the rest are private to the page.
        /// </summary>
        public bool checkout_mode_enable = false;
        /// <summary>
        /// Every option below starts at false or zero until it is assigned.
        /// </summary>
        bool training_mode_enable = false;
        bool close_paysuccess_voice = false;
        bool payfail_voice = false;
        bool show_barcode_enable = false;
        bool show_orderno_enable = false;
        /// <summary>
        /// Loaded with a default of 1 when the config has no value.
        /// </summary>
        int checkout_number_value = 0;
        /// <summary>
        /// Loaded from and saved under CHECKOUT_FULLPAY_ENABLE.
        /// </summary>
        bool check_fullpay_enable = false;
        bool checkout_allow_change_amount_gt_100 = false;
        bool saleProductPayEnable = false;
        bool productCategoryPayEnable = false;
        bool saleStylePayEnable = false;
        bool linePayEnable = false;
        bool cardPayEnable = false;
        bool orderDiscountPayEnable = false;
        bool smallChangeAmountEnable = false;
        bool tickets_number_enable = false;
        /// <summary>
        /// Both ticket-number values start at zero.
        /// </summary>
        int tickets_number_digit = 0;
        /// <summary>
        /// Loaded with a default of 1; the digit count before it defaults to 3.
        /// </summary>
        int tickets_number_value = 0;
        bool steelyard_unit_use_jin = false;
        bool member_auto_judge_enable = false;
        /// <summary>
        /// Paired with the key QUICK_INVENTORY_EDIT_QUANTIYT on both load and save.
        /// </summary>
        bool quick_inventory_edit_quanity = false;
        bool judge_member_no_enable = false;
        bool quick_inventory_print_quanity = false;
        bool judge_member_mobile_enable = false;
        bool check_member_message_enable = false;
        bool quick_scan_pay = false;
        bool add_product_check_stock = false;
        bool print_barcode_13 = false;
        bool show_productspec_stock = false;
        bool EAN13_last_num_check = false;
        bool member_buy_info_enable = false;
        bool allow_touch_search_check = false;
        bool allow_lowercase_check = false;
        bool show_kg_enable  = false;
        bool show_discount_enable = false;
        bool show_gift_enable = false;
        /// <summary>
        /// Paired with WEIGHT_NO_PRINT_QTY_AND_PRICE.
        /// </summary>
        bool not_print_qty_price_enable = false;
        /// <summary>
        /// Paired with WEIGHT_PRINT_SALE_PRICE.
        /// </summary>
        bool print_product_price_enable = false;
        bool print_product_unit_enable = false;
        #endregion

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The cache is read once here, and every value below comes from it.
            var cache = BusinessDataCache.Cache;
            // Missing flags read as false unless a default is given.
            bool B(string key, bool defaultValue = false) => cache.GlobalConfigBoolValue(key, defaultValue);
            checkout_mode_enable = B(BusinessConsts.CHECKOUT_MODE_ENABLE);
            training_mode_enable = B(BusinessConsts.TRAINING_MODE_ENABLE);
            close_paysuccess_voice = B(BusinessConsts.CLOSE_PAYSUCCESS_VOICE);
            payfail_voice = B(BusinessConsts.PAYFAIL_VOICE);
            show_barcode_enable = B(BusinessConsts.SHOW_BARCODE_ENABLE);
            show_orderno_enable = B(BusinessConsts.SHOW_ORDERNO_ENABLE);
            // Counters use GlobalConfigIntValue, so their defaults are set per key rather than by
            // B.
            checkout_number_value = cache.GlobalConfigIntValue(BusinessConsts.CHECKOUT_NUMBER_VALUE, 1);
            check_fullpay_enable = B(BusinessConsts.CHECKOUT_FULLPAY_ENABLE);
            checkout_allow_change_amount_gt_100 = B(BusinessConsts.CHECKOUT_ALLOW_CHANGE_AMOUNT_GT_100);
            tickets_number_enable = B(BusinessConsts.TICKETS_NUMBER_ENABLE);
            tickets_number_digit = cache.GlobalConfigIntValue(BusinessConsts.TICKETS_NUMBER_DIGIT, 3);
            tickets_number_value = cache.GlobalConfigIntValue(BusinessConsts.TICKETS_NUMBER_VALUE, 1);
            steelyard_unit_use_jin = B(BusinessConsts.STEELYARD_UNIT_USE_JIN);
            member_auto_judge_enable = B(BusinessConsts.MEMBER_AUTO_JUDGE_ENABLE);
            quick_inventory_edit_quanity = B(BusinessConsts.QUICK_INVENTORY_EDIT_QUANTIYT);
            judge_member_no_enable = B(BusinessConsts.JUDGE_MEMBER_NO_ENABLE);
            quick_inventory_print_quanity = B(BusinessConsts.QUICK_INVENTORY_PRINT_QUANTITY);
            judge_member_mobile_enable = B(BusinessConsts.JUDGE_MEMBER_MOBLIE_ENABLE);
            check_member_message_enable = B(BusinessConsts.CHECK_MEMBER_MESSAGE_ENABLE);
            quick_scan_pay = B(BusinessConsts.QUICK_SCAN_PAY);
            add_product_check_stock = B(BusinessConsts.ADD_PRODUCT_CHECK_STOCK);
            print_barcode_13 = B(BusinessConsts.PRINT_BARCODE_13);
            // The key is the field's own name through nameof, so renaming the field changes the
            // key on both load and save.
            show_productspec_stock = B(nameof(show_productspec_stock));
            EAN13_last_num_check = B(BusinessConsts.EAN13_LAST_NUM_CHECK);
            member_buy_info_enable = B(BusinessConsts.MEMBER_BUY_INFO_ENABLE);
            allow_touch_search_check = B(BusinessConsts.ALLOW_TOUCH_SEARCH_CHECK);
            allow_lowercase_check = B(BusinessConsts.ALLOW_LOWCASE_CHECK);
            show_kg_enable = B(BusinessConsts.SHOW_KG_ENABLE);
            show_discount_enable = B(BusinessConsts.SHOW_DISCOUNT_ENABLE);
            show_gift_enable = B(BusinessConsts.SHOW_GIFT_ENABLE);
            not_print_qty_price_enable = B(BusinessConsts.WEIGHT_NO_PRINT_QTY_AND_PRICE);
            print_product_price_enable = B(BusinessConsts.WEIGHT_PRINT_SALE_PRICE);
            // Uses the same nameof key pattern as show_productspec_stock.
            print_product_unit_enable = B(nameof(print_product_unit_enable));
            // 交班单打印的对账项（交班时按 shiftover_option_parameter 读取，没有时用这些默认值）
            var shift = JsonUtils.Deserialize<ShiftOverTicket>(cache.GlobalConfigStringValue(BusinessConsts.SHIFTOVER_OPTION_PARAMETER))
                ?? new ShiftOverTicket() { LinePayEnable = true, CardPayEnable = true, SmallChangeAmountEnable = true };
            // Without a stored JSON value, the line-pay, card-pay and small-change flags start
            // true.
            saleProductPayEnable = shift.SaleProductPayEnable;
            productCategoryPayEnable = shift.ProductCategoryPayEnable;
            saleStylePayEnable = shift.SaleStylePayEnable;
            linePayEnable = shift.LinePayEnable;
            cardPayEnable = shift.CardPayEnable;
            orderDiscountPayEnable = shift.OrderDiscountPayEnable;
            smallChangeAmountEnable = shift.SmallChangeAmountEnable;
        }

        /// <summary>
        /// 保存收银参数：常用、高级、打印三组，交班对账项存为交班可选参数
        /// </summary>
        private async Task Save()
        {
            // Every flag is stored as "1" or "0".
            string V(bool value) => value ? "1" : "0";
            // The seven reconciliation flags go back into one object, stored as JSON under
            // SHIFTOVER_OPTION_PARAMETER.
            var shift = new ShiftOverTicket()
            {
                SaleProductPayEnable = saleProductPayEnable,
                ProductCategoryPayEnable = productCategoryPayEnable,
                SaleStylePayEnable = saleStylePayEnable,
                LinePayEnable = linePayEnable,
                CardPayEnable = cardPayEnable,
                OrderDiscountPayEnable = orderDiscountPayEnable,
                SmallChangeAmountEnable = smallChangeAmountEnable,
            };
            // Group names for the three sections; each key is saved under the group it sits in
            // below.
            var common = BusinessConsts.GROUP_CASHIER_PARAMETER_COMMON;
            var high = BusinessConsts.GROUP_CASHIER_PARAMETER_HIGH;
            var print = BusinessConsts.GROUP_PRINT_OPTION_PARAMETER;
            // The order here is the order of the saves; the shift-over JSON is saved in the common
            // group.
            var configs = new (string Group, string Key, string Value)[]
            {
                (common, BusinessConsts.CHECKOUT_MODE_ENABLE, V(checkout_mode_enable)),
                (common, BusinessConsts.TRAINING_MODE_ENABLE, V(training_mode_enable)),
                (common, BusinessConsts.CLOSE_PAYSUCCESS_VOICE, V(close_paysuccess_voice)),
                (common, BusinessConsts.PAYFAIL_VOICE, V(payfail_voice)),
                (common, BusinessConsts.SHOW_BARCODE_ENABLE, V(show_barcode_enable)),
                (common, BusinessConsts.SHOW_ORDERNO_ENABLE, V(show_orderno_enable)),
                (common, BusinessConsts.CHECKOUT_NUMBER_VALUE, checkout_number_value.ToString()),
                (common, BusinessConsts.CHECKOUT_FULLPAY_ENABLE, V(check_fullpay_enable)),
                (common, BusinessConsts.CHECKOUT_ALLOW_CHANGE_AMOUNT_GT_100, V(checkout_allow_change_amount_gt_100)),
                (common, BusinessConsts.TICKETS_NUMBER_ENABLE, V(tickets_number_enable)),
                (common, BusinessConsts.TICKETS_NUMBER_DIGIT, tickets_number_digit.ToString()),
                (common, BusinessConsts.TICKETS_NUMBER_VALUE, tickets_number_value.ToString()),
                (common, BusinessConsts.SHIFTOVER_OPTION_PARAMETER, JsonUtils.Serialize(shift)),
                (high, BusinessConsts.STEELYARD_UNIT_USE_JIN, V(steelyard_unit_use_jin)),
                (high, BusinessConsts.MEMBER_AUTO_JUDGE_ENABLE, V(member_auto_judge_enable)),
                (high, BusinessConsts.QUICK_INVENTORY_EDIT_QUANTIYT, V(quick_inventory_edit_quanity)),
                (high, BusinessConsts.JUDGE_MEMBER_NO_ENABLE, V(judge_member_no_enable)),
                (high, BusinessConsts.QUICK_INVENTORY_PRINT_QUANTITY, V(quick_inventory_print_quanity)),
                (high, BusinessConsts.JUDGE_MEMBER_MOBLIE_ENABLE, V(judge_member_mobile_enable)),
                (high, BusinessConsts.CHECK_MEMBER_MESSAGE_ENABLE, V(check_member_message_enable)),
                (high, BusinessConsts.QUICK_SCAN_PAY, V(quick_scan_pay)),
                (high, BusinessConsts.ADD_PRODUCT_CHECK_STOCK, V(add_product_check_stock)),
                (high, BusinessConsts.PRINT_BARCODE_13, V(print_barcode_13)),
                (high, nameof(show_productspec_stock), V(show_productspec_stock)),
                (high, BusinessConsts.EAN13_LAST_NUM_CHECK, V(EAN13_last_num_check)),
                (high, BusinessConsts.MEMBER_BUY_INFO_ENABLE, V(member_buy_info_enable)),
                (high, BusinessConsts.ALLOW_TOUCH_SEARCH_CHECK, V(allow_touch_search_check)),
                (high, BusinessConsts.ALLOW_LOWCASE_CHECK, V(allow_lowercase_check)),
                (print, BusinessConsts.SHOW_KG_ENABLE, V(show_kg_enable)),
                (print, BusinessConsts.SHOW_DISCOUNT_ENABLE, V(show_discount_enable)),
                (print, BusinessConsts.SHOW_GIFT_ENABLE, V(show_gift_enable)),
                (print, BusinessConsts.WEIGHT_NO_PRINT_QTY_AND_PRICE, V(not_print_qty_price_enable)),
                (print, BusinessConsts.WEIGHT_PRINT_SALE_PRICE, V(print_product_price_enable)),
                (print, nameof(print_product_unit_enable), V(print_product_unit_enable)),
            };
            // Saves run one at a time; an exception midway stops the loop with the earlier keys
            // already saved and no confirmation shown.
            foreach (var config in configs)
            {
                await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(config.Group, config.Key, config.Value));
            }
            // Shown after every save call has returned.
            await AlertDialog.ShowConfirm("收银参数已保存", "提示", false);
        }
    }
}
