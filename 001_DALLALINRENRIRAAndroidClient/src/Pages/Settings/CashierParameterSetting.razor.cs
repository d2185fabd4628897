using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-caishierparameter")]
    public class CashierParameterSetting : BasePage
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
        int checkout_number_value = 0;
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
        int tickets_number_value = 0;
        bool steelyard_unit_use_jin = false;
        bool member_auto_judge_enable = false;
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
        bool not_print_qty_price_enable = false;
        bool print_product_price_enable = false;
        bool print_product_unit_enable = false;
        #endregion
    }
}
