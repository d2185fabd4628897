/*
 * Keeps shared static state and fixed string keys in one place. Tenant, store, POS and key values
 * are read fresh from BusinessDataCache.Cache.Authc on each access. The current worker, shift,
 * member and various flags are plain static fields that other code sets and reads. Most
 * configuration switches are re-read from the cache on every call by passing the key constants
 * declared below to GlobalConfigBoolValue or GetConfigIntValue. EnablePrintPackageLabel is the
 * exception: it keeps its stored value until RefreshEnablePrintPackageLabel is called again. The
 * remaining members are event names, config group and key names, payment mode codes, print
 * template names and display colors, so senders and receivers compare the same text.
 */
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// Everything here is static, so the values are shared by all callers in the process. Members
    /// marked const are copied into each referencing assembly at compile time, so changing one
    /// means rebuilding those callers. Members declared as static string can be reassigned at
    /// runtime.
    /// </summary>
    public static class BusinessConsts
    {
        /// <summary>
        /// A file path for an audio clip rather than a message text.
        /// </summary>
        public static string PAYFAIL_VOICE = "/AppData/PosApp/机器人男-支付失败.mp3";
        public static string PAYMEMBER_WXZF = "合成（支持讯飞云）·支付成功";
        /// <summary>
        /// A fixed upper bound kept as a mutable static int, so other code can change it at
        /// runtime.
        /// </summary>
        public static int ShortcutMaxCount = 30;

        //商品单位-显示库存
        public static string SHOW_PRODUCTSPEC_STOCK = "";
        //默认空字符
        public static string DEFAULT_EMPTY_CHAR = "-";
        //登录背景
        public static string LOGINBG = "";
        //登录中间logo
        public static string LOGIN_CENTER_LOGO = "/AppData/PosApp/center-logo.png";
        //登录界面左上角logo
        public static string LOGIN_TOP_LEFT_LOGO = "/AppData/PosApp/top-left-Logo.png";
        //点餐界面左上角logo
        public static string INDEX_TOP_LEFT_LOGO = "/AppData/PosApp/index-top-left-logo.png";
        /// <summary>
        /// Defaults to an empty string and stays empty until some other code assigns it.
        /// </summary>
        public static string LOADMSG = "";
        //主收银界面的logo地址
        public static string OEMLogoPath = "";
        //判断会员是否从电子会员卡交易界面返回标志，1定义标志
        public static int SalesType = 0;

        //刷新优惠券包括领劵中心和skuinfo中的优惠券
        public const string COUPON_REFRESH = "coupon:refresh";

        /// <summary>
        /// Returns an empty string, never null, both when Authc is null and when its TenantId is
        /// null. StoreId, StoreNo, StoreName, PosNo, AppSecret and AppKey below follow the same
        /// pattern.
        /// </summary>
        public static string TenantId
        {
            get { return BusinessDataCache.Cache.Authc?.TenantId ?? string.Empty; }
        }

        /// <summary>
        /// Unlike TenantId, this is not derived from the cache; it holds whatever was last assigned
        /// and starts as null.
        /// </summary>
        public static TenantInfo TenantInfo { get; set; }

        /// <summary>
        /// Looked up through GlobalConfigBoolValue with VICESCREEN_ENABLE on every read, so a
        /// config change takes effect without a refresh call. No default value is passed, so the
        /// cache decides what a missing key returns.
        /// </summary>
        public static bool EnableVice
        {
            get { return BusinessDataCache.Cache.GlobalConfigBoolValue(VICESCREEN_ENABLE); }
        }
        public static bool AllowOEM { get; set; }
        public static bool IsUseVelviNix { get; set; }

        /// <summary>
        /// Holds the last value handed out by NextPayNoSuffix; it starts at 0.
        /// </summary>
        private static int _lastPayNoSuffix = 0;
        /// <summary>
        /// 需要唯一的支付单号
        /// </summary>
        public static int NextPayNoSuffix
        {
            // The value advances before it is returned, so it runs 1, 2, … 50, then 0, then 1
            // again. For example, a read made when the stored value is 49 returns 50, and the next
            // read returns 0. That is 51 distinct values per cycle, so a suffix is unique only
            // among 51 consecutive reads.
            get
            {
                // 5 * 10 is the wrap point: once 50 has been returned, the counter goes back to 0
                // instead of 51.
                if (_lastPayNoSuffix == 5 * 10)
                {
                    _lastPayNoSuffix = 0;
                }
                else
                {
                    _lastPayNoSuffix++;
                }
                return _lastPayNoSuffix;
            }
        }
        /// <summary>
        /// A cached flag: it changes only when RefreshEnablePrintPackageLabel runs or a caller sets
        /// it, not when printer tickets or config change.
        /// </summary>
        public static bool EnablePrintPackageLabel { get; set; }
        /// <summary>
        /// Recomputes EnablePrintPackageLabel from the printer tickets and the global switch. It
        /// must be called again after either of them is reloaded, or the flag stays stale.
        /// </summary>
        public static void RefreshEnablePrintPackageLabel()
        {
            var printerTickets = BusinessDataCache.Cache.PrinterTickets;
            // With no ticket list loaded, the flag is forced to false without consulting the
            // config.
            if (printerTickets == null)
            {
                EnablePrintPackageLabel = false;
                return;
            }
            // Passes true as the default, so a missing PACKAGELABELTPRINT_ENABLE key leaves
            // printing allowed as long as a matching ticket exists.
            var globalEnable = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.PACKAGELABELTPRINT_ENABLE, true);
            // Tickets are matched by comparing their PrintTicket string with the enum member's
            // name, so that text must match exactly. Both conditions must hold: a matching ticket
            // with the switch off still gives false.
            EnablePrintPackageLabel = printerTickets.Exists(x => x.PrintTicket == PrintTicketEnum.装箱标签.ToString()) && globalEnable;
        }

        /// <summary>
        /// Like TenantId, this yields an empty string when there is no Authc.
        /// </summary>
        public static string StoreId
        {
            get { return BusinessDataCache.Cache.Authc?.StoreId ?? string.Empty; }
        }

        public static string StoreNo
        {
            get { return BusinessDataCache.Cache.Authc?.StoreNo ?? string.Empty; }
        }

        public static string StoreName
        {
            get { return BusinessDataCache.Cache.Authc?.StoreName ?? string.Empty; }
        }

        public static string PosNo
        {
            get { return BusinessDataCache.Cache.Authc?.PosNo ?? string.Empty; }
        }

        /// <summary>
        /// Looks up the store record whose Code equals StoreNo. It returns null when no store list
        /// is cached or when nothing matches, which includes the case where StoreNo is empty
        /// because Authc is null.
        /// </summary>
        public static StoreInfo Store
        {
            get {
                // The list is read once into a local so the null check and the search run against
                // the same instance.
                var store_list = BusinessDataCache.Cache.Stores;
                if (store_list == null)
                    return null;
                else
                    return store_list.FirstOrDefault(o => o.Code == StoreNo);
            }
        }

        /// <summary>
        /// The current member; it is null until assigned, and nothing here clears it.
        /// </summary>
        public static Member CurrentMember;

        /// <summary>
        /// The backing field for Worker; WorkerNo, WorkerName and HasPermission read it directly.
        /// </summary>
        private static Worker _currenWorker;
        public static Worker Worker
        {
            get { return _currenWorker; }
            set { _currenWorker = value; }
        }

        /// <summary>
        /// WorkerNo and WorkerName return an empty string when no worker is set or when the field
        /// itself is null.
        /// </summary>
        public static string WorkerNo
        {
            get { return _currenWorker?.No ?? string.Empty; }
        }

        public static string WorkerName
        {
            get { return _currenWorker?.Name ?? string.Empty; }
        }

        /// <summary>
        /// The current shift. ShiftId, ShiftNo and ShiftName dereference it without a null check,
        /// so it must be assigned before any of them is read.
        /// </summary>
        public static ShiftLog Shift;

        /// <summary>
        /// Shift.Id is read directly, so reading this while Shift is null throws
        /// NullReferenceException; only a null Id is mapped to an empty string. ShiftNo and
        /// ShiftName behave the same way.
        /// </summary>
        public static string ShiftId
        {
            get { return Shift.Id ?? string.Empty; }
        }

        public static string ShiftNo
        {
            get { return Shift.No ?? string.Empty; }
        }

        public static string ShiftName
        {
            get { return Shift.Name ?? string.Empty; }
        }

        /// <summary>
        /// AppSecret and AppKey come from Authc, while AppId below is a separate field that is
        /// never filled from the cache here.
        /// </summary>
        public static string AppSecret
        {
            get { return BusinessDataCache.Cache.Authc?.AppSecret ?? string.Empty; }
        }

        public static string AppKey
        {
            get { return BusinessDataCache.Cache.Authc?.AppKey ?? string.Empty; }
        }

        public static string AppId;

        public static bool IsNeedReLogin;

        //系统时间是否正常
        public static bool IsSysTimeRight;

        /// <summary>
        /// Always returns the TERMINAL_TYPE_POS constant. It does not follow CurrentTerminalType,
        /// even if that field is reassigned.
        /// </summary>
        public static string UpgradeTerminalType
        {
            get { return TERMINAL_TYPE_POS; }
        }
        public static string SaleWorkerName;
        /// <summary>
        /// Unassigned, this holds default(DateTime), which equals DateTime.MinValue.
        /// </summary>
        public static DateTime NullDate;
        public static bool IsNewShift;

        /// <summary>
        /// Starts as the Default member of the enum until a caller changes it.
        /// </summary>
        public static CashierMenuItemModeEnum CashierMenuItemMode { get; set; } = CashierMenuItemModeEnum.Default;

        public static bool Online { get; set; }
        public static bool PosStatus { get; set; }

        /// <summary>
        /// A plain auto-property that starts as false; UploadData4ShiftOverTicket below is likewise
        /// false until set.
        /// </summary>
        public static bool UploadData4Order { get; set; }

        /// <summary>
        /// 小票上规格（单位）两侧的符号，如“可乐(500ml)”
        /// </summary>
        public static Tuple<string, string> Additional { get; set; } = new Tuple<string, string>("(", ")");

        public static bool Restart { get; set; }

        public static bool UploadData4ShiftOverTicket { get; set; }
        /// <summary>
        /// The setter is internal, so only code in this assembly can change it; other assemblies
        /// can only read it.
        /// </summary>
        public static bool UploadDepositData4Order { get; internal set; }

        /// <summary>
        /// HQSTORE_NO and APP_SIGN are compile-time constants, unlike the store values above that
        /// come from Authc.
        /// </summary>
        public const string HQSTORE_NO = "0000";
        public const string APP_SIGN = "estore";

        public const string TERMINAL_TYPE_POS = "android_pos";

        /// <summary>
        /// Starts with the same text as TERMINAL_TYPE_POS but is an independent mutable field.
        /// Reassigning it does not change the constant or UpgradeTerminalType.
        /// </summary>
        public static string CurrentTerminalType = "android_pos";

        /// <summary>
        /// Re-read from config on each call. No default is passed, so the result for a missing key
        /// depends on the cache.
        /// </summary>
        public static bool ShowOrderNo() => BusinessDataCache.Cache.GlobalConfigBoolValue(SHOW_ORDERNO_ENABLE);

        /// <summary>
        /// Returns true only when a worker is set, that worker's Permission is non-null, and it
        /// contains moduleNo.
        /// </summary>
        public static bool HasPermission(string moduleNo)
        {
            // A null or empty module number is rejected before the worker is consulted, so it
            // never counts as permitted.
            if (string.IsNullOrEmpty(moduleNo))
                return false;
            // The && chain stops at the first null, so a missing worker or permission set yields
            // false instead of throwing.
            return Worker != null && Worker.Permission != null && Worker.Permission.Contains(moduleNo);
        }

        /// <summary>
        /// This and the ShowKg, WeightNoPrintQtyAndPrice, WeightPrintSalePrice, ShowDiscount and
        /// ShowGift helpers pass false as the default. An absent key therefore turns the option
        /// off, and each call reads the current config.
        /// </summary>
        public static bool ShowBarcode() => BusinessDataCache.Cache.GlobalConfigBoolValue(SHOW_BARCODE_ENABLE, false);

        /// <summary>
        /// Reads an integer setting instead of a boolean. Only the exact value 1 enables the
        /// option; 0, a missing key (default 0) or any other number disables it.
        /// </summary>
        public static bool EnabledColorSize() => BusinessDataCache.Cache.GetConfigIntValue(GROUP_SYSTEM_DEFAULT_KEY_ENABLE_COLORANDSIZE, 0) == 1;

        public static bool ShowKg() => BusinessDataCache.Cache.GlobalConfigBoolValue(SHOW_KG_ENABLE, false);

        public static bool WeightNoPrintQtyAndPrice() => BusinessDataCache.Cache.GlobalConfigBoolValue(WEIGHT_NO_PRINT_QTY_AND_PRICE, false);

        public static bool WeightPrintSalePrice() => BusinessDataCache.Cache.GlobalConfigBoolValue(WEIGHT_PRINT_SALE_PRICE, false);

        public static bool ShowDiscount() => BusinessDataCache.Cache.GlobalConfigBoolValue(SHOW_DISCOUNT_ENABLE, false);

        public static bool ShowGift() => BusinessDataCache.Cache.GlobalConfigBoolValue(SHOW_GIFT_ENABLE, false);

        /// <summary>
        /// Names of receipt print templates. A constant's value matters wherever templates are
        /// looked up by name.
        /// </summary>
        public static class PrintTemplate
        {
            /// <summary>
            /// Unlike the entries below, this group key is spelled out literally instead of coming
            /// from nameof.
            /// </summary>
            public const string GroupPrintTemplate = "GroupPrintTemplate";

            /// <summary>
            /// nameof makes each value equal to its own identifier, so renaming a constant also
            /// changes the string stored or matched elsewhere. Entries come in pairs whose numeric
            /// suffix picks a size variant.
            /// </summary>
            public const string 报损单_通用模版_58 = nameof(报损单_通用模版_58);
            public const string 报损单_通用模版_80 = nameof(报损单_通用模版_80);

            public const string 购买PLUS会员_通用模版_58 = nameof(购买PLUS会员_通用模版_58);
            public const string 购买PLUS会员_通用模版_80 = nameof(购买PLUS会员_通用模版_80);

            public const string 挂单_通用模版_58 = nameof(挂单_通用模版_58);
            public const string 挂单_通用模版_80 = nameof(挂单_通用模版_80);

            public const string 会员兑换储值_通用模版_58 = nameof(会员兑换储值_通用模版_58);
            public const string 会员兑换储值_通用模版_80 = nameof(会员兑换储值_通用模版_80);

            public const string 会员兑换礼品_通用模版_58 = nameof(会员兑换礼品_通用模版_58);
            public const string 会员兑换礼品_通用模版_80 = nameof(会员兑换礼品_通用模版_80);

            public const string 会员计次充值_通用模版_58 = nameof(会员计次充值_通用模版_58);
            public const string 会员计次充值_通用模版_80 = nameof(会员计次充值_通用模版_80);

            public const string 会员计次消费_通用模版_58 = nameof(会员计次消费_通用模版_58);
            public const string 会员计次消费_通用模版_80 = nameof(会员计次消费_通用模版_80);

            public const string 会员卡充值_通用模版_58 = nameof(会员卡充值_通用模版_58);
            public const string 会员卡充值_通用模版_80 = nameof(会员卡充值_通用模版_80);

            public const string 会员卡错冲小票_通用模版_58 = nameof(会员卡错冲小票_通用模版_58);
            public const string 会员卡错冲小票_通用模版_80 = nameof(会员卡错冲小票_通用模版_80);

            public const string 会员卡换卡_通用模版_58 = nameof(会员卡换卡_通用模版_58);
            public const string 会员卡换卡_通用模版_80 = nameof(会员卡换卡_通用模版_80);

            public const string 会员卡退卡_通用模版_58 = nameof(会员卡退卡_通用模版_58);
            public const string 会员卡退卡_通用模版_80 = nameof(会员卡退卡_通用模版_80);

            public const string 寄存单_通用模版_58 = nameof(寄存单_通用模版_58);
            public const string 寄存单_通用模版_80 = nameof(寄存单_通用模版_80);

            public const string 交班单_通用模版_58 = nameof(交班单_通用模版_58);
            public const string 交班单_通用模版_80 = nameof(交班单_通用模版_80);

            public const string 结账单_通用模版_58 = nameof(结账单_通用模版_58);
            /// <summary>
            /// This receipt type has a third variant, 76, besides the usual 58 and 80 pairs.
            /// </summary>
            public const string 结账单_通用模版_76 = nameof(结账单_通用模版_76);
            public const string 结账单_通用模版_80 = nameof(结账单_通用模版_80);

            public const string 快速盘点单_通用模版_58 = nameof(快速盘点单_通用模版_58);
            public const string 快速盘点单_通用模版_80 = nameof(快速盘点单_通用模版_80);

            public const string 配送退货单_通用模版_58 = nameof(配送退货单_通用模版_58);
            public const string 配送退货单_通用模版_80 = nameof(配送退货单_通用模版_80);

            public const string 微信订单小票_通用模版_58 = nameof(微信订单小票_通用模版_58);
            public const string 微信订单小票_通用模版_80 = nameof(微信订单小票_通用模版_80);

            public const string 营业日报_通用模版_58 = nameof(营业日报_通用模版_58);
            public const string 营业日报_通用模版_80 = nameof(营业日报_通用模版_80);
        }

        #region 常用枚举

        public const string HOTSELLING_PRODUCT_ID = "15638590767";
        #endregion

        #region 消息通知

        /// <summary>
        /// An opaque marker string kept as a constant; no other member here refers to it.
        /// </summary>
        public const string PERMISSION_CODE = "__ASPOS__";

        //支付方式编码
        public const string PAYMODE_CODE_CASH = "01";
        /// <summary>
        /// Payment mode codes are strings with leading zeros, so they must be compared as text. For
        /// example, "05" would not equal "5", and an integer parse would drop the zero.
        /// </summary>
        public const string PAYMODE_CODE_CARD = "02";
        public const string PAYMODE_CODE_BANK = "03";
        public const string PAYMODE_CODE_ALIPAY = "04";
        public const string PAYMODE_CODE_WEIXIN = "05";
        public const string PAYMODE_CODE_MALING = "06";
        /// <summary>
        /// A display label shown for manual rounding, not a mode code; PAYMODE_CODE_MALING above is
        /// the code.
        /// </summary>
        public const string PAYMODE_MALING_HAND = "手工抹零";
        public const string PAYMODE_CODE_COUPON = "07";
        public const string PAYMODE_CODE_POINTPAY = "08";
        public const string PAYMODE_CODE_YUNSHANFU = "09";
        /// <summary>
        /// A four-character code that appears in neither NEED_PAY_MODE_NOS nor OnLinePays below;
        /// gift card, small change and codes 12 are also in neither list.
        /// </summary>
        public const string PAYMODE_CODE_SCANPAY = "0405";
        public const string PAYMODE_CODE_GIFTCARD = "10";
        public const string PAYMODE_CODE_MEMBER_SMALL_CHANGE = "11";
        public const string PAYMODE_CODE_SZHB = "12";
        public const string PAYMODE_CODE_YZF = "13";
        public const string PAYMODE_CODE_TIERMINAL = "14";

        /// <summary>
        /// readonly fixes only the list reference; items can still be added or removed at runtime,
        /// and every reader sees the change. The list holds the cash, card, coupon, bank, 13 and 14
        /// codes.
        /// </summary>
        public readonly static List<string> NEED_PAY_MODE_NOS = new List<string>()
        {
            PAYMODE_CODE_CASH,
            PAYMODE_CODE_CARD,
            PAYMODE_CODE_COUPON,
            PAYMODE_CODE_BANK,
            PAYMODE_CODE_YZF,
            PAYMODE_CODE_TIERMINAL,
        };
        /// <summary>
        /// Holds the Alipay, WeChat, point-pay and 09 codes, and none of the six codes in
        /// NEED_PAY_MODE_NOS, so a code belongs to at most one of the two lists. Like that list,
        /// its contents can be changed even though the field is readonly.
        /// </summary>
        public readonly static List<string> OnLinePays = new List<string>()
        {
            PAYMODE_CODE_ALIPAY,
            PAYMODE_CODE_WEIXIN,
            PAYMODE_CODE_POINTPAY,
            PAYMODE_CODE_YUNSHANFU,
        };
        /// <summary>
        /// A full-width currency sign, so it takes a different character width from an ASCII symbol
        /// in fixed-width receipt layouts.
        /// </summary>
        public const string CASH_SIGN = "￥";

        public const string CHECK_NETWORK_INFO = "网络异常，请检查网络连接";

        #endregion

        #region 事件通知

        public const string SETTING_CHANGE = "setting:change";
        /// <summary>
        /// Event names use a "subject:action" pattern. The static ones here, such as
        /// MEMBER_INFO_CHANGE and SETTLE_ORDER_CHANGE, can be reassigned, while the const ones are
        /// fixed at compile time.
        /// </summary>
        public static string MEMBER_INFO_CHANGE = "memberinfo:change";
        public static string MEMBER_INFO_CHANGE2 = "memberinfo:change2";
        public static string MEMBER_INFO_USED = "memberinfo:used";

        public const string MENU_CHANGED_NOTIFY = "menu:changed";
        public const string TRAINING_MODE_INFO = "练习模式不能使用此功能！";

        public static string SETTLE_ORDER_CHANGE = "settleOrder:change";
        public static string SETTLE_ORDER_CHANGE2 = "settleOrder:change2";

        public const string PRODUCT_CHANGE = "product:change";
        /// <summary>
        /// 外卖商品信息改变事件
        /// </summary>
        public const string TAKE_OUT_PRODUCT_CHANGE = "takeoutProduct:change";
        /// <summary>
        /// 显示页面公共消息
        /// </summary>
        public const string ShowInfoMessage = "event:ShowInfoMessage";
        /// <summary>
        /// Paired with ShowInfoMessage; both use the "event:" prefix, so subscribers must match the
        /// full string.
        /// </summary>
        public const string ShowErrorMessage = "event:ShowErrorMessage";

        /// <summary>
        /// 购物车判断菜单模式差异化处理 零售/餐饮模式 1:零售模式
        /// </summary>
        public const string CASHIER_MENU_ACTION = "cashier:menuaction";

        public const string REFRESH_PAGE = "event:RefreshPage";

        public const string HOTSELLING_PRODUCT_CHANGE = "hotSellingProduct:change";

        public const string PRODUCT_STYLE_CHANGE = "productStyle:change";
        #endregion

        #region 银联支付
        public const string CARD_PAY_RSA_PUBLICKKEY = "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCbDALFcsZ4HY4W6SFnMp54wSkI" +
                                                      "38bykero6P3wn+yypS7icSRxE1yFvXlhsU4GzQbRm6W+7xc9TVA7s9DA" +
                                                      "+3vkVrj7IKRsVxcL4rFVhWXt2XyYTYmWZKJI2zoVafQF1qeo6QO/CIkd" +
                                                      "t3zyyXYCggKSCX/65yFYD3gTYbN+QyiFBQIDAQAB";
        #endregion

        #region AISteelyard
        public const string AISteelyard_Inited = "AISteelyard_Inited";
        public const string AISteelyard_RecognizeResult = "AISteelyard_RecognizeResult";
        #endregion

        #region 常用参数配置

        /// <summary>
        /// Config group names such as this one and the GROUP_* and *_GROUP constants below name a
        /// group, while the other keys name single settings passed to the cache lookups above.
        /// </summary>
        public const string GROUP_BUSINESS = "business";

        public const string GROUP_SYSTEM_DEFAULT = "system_default";
        /// <summary>
        /// This is the key EnabledColorSize reads as an integer; the others in this block are read
        /// as booleans by the helpers above.
        /// </summary>
        public const string GROUP_SYSTEM_DEFAULT_KEY_ENABLE_COLORANDSIZE = "system_default_enable_colorsize";

        /*----------流水号生成参数-----begin ----*/
        //今日订单号
        public const string ORDER_NO = "order_no";
        //交易单号
        public const string TRADE_NO = "trade_no";
        //支付订单号
        public const string PAY_NO = "pay_no";
        //批次号
        public const string BATCH_NO = "batch_no";
        //班次号
        public const string SHIFT_NO = "shift_no";
        //充值订单号
        public const string RECHARGE_NO = "recharge_no";
        //寄存单号
        public const string DEPOSIT_NO = "deposit_no";
        //寄存批次号
        public const string DEPOSIT_BATCBNO = "deposit_batch_no";
        /*----------流水号生成参数-----end ----*/

        public const string PACKAGE_LABEL_TEMPLATE = "package_label_template";
        /// <summary>
        /// Read by RefreshEnablePrintPackageLabel with a default of true.
        /// </summary>
        public const string PACKAGELABELTPRINT_ENABLE = "packageLabelPrintEnable";

        public const string PRICE_LABEL_TEMPLATE = "price_label_template";
        public const string PRICE_LABEL_PRINTER = "price_label_printer";
        public const string WATER_LABEL_TEMPLATE = "water_label_template";
        public const string CHUDA_LABEL_TEMPLATE = "chuda_label_template";
        public const string TENANT_STATUS = "tenant_status";
        public const string PICKING_LABEL_TEMPLATE = "picking_label_template";
        public const string SYSTEM_DATETIME = "system_datetime";
        public const string SYSTEM_PARAM = "system_param";
        public const string DADA_TRANSPORT_PRODUCT_TYPE = "dada_transport_product_type";
        /// <summary>
        /// The key groups below follow the same split: a GROUP_ constant names the group, and the
        /// constants after it name settings within it.
        /// </summary>
        public const string GROUP_CASHIER_PARAMETER_HIGH = "cashier_parameter_high";

        public const string CHECKOUT_OPENTABLEFORM = "checkout_opentableform";// "开启结账时显示桌台信息界面"
        public const string STEELYARD_UNIT_USE_JIN = "steelyard_unit_use_jin";// "使用斤作为单位"
        public const string MEMBER_BUY_INFO_ENABLE = "member_buy_info_enable"; // "开启会员购买信息" 
        public const string CHECK_MEMBER_MESSAGE_ENABLE = "check_member_message_enable"; // "打印会员交易信息" 
        public const string QUICK_INVENTORY_EDIT_QUANTIYT = "quick_inventory_edit_quanity";//快速盘点生成 
        public const string QUICK_INVENTORY_PRINT_QUANTITY = "quick_inventory_print_quanity";//打印盘点小票 
        public const string MEMBER_AUTO_JUDGE_ENABLE = "member_auto_judge_enable";//首次扫码会员自动开启会员识别功能 
        public const string JUDGE_MEMBER_NO_ENABLE = "judge_member_no_enable";//会员号识别
        public const string JUDGE_MEMBER_MOBLIE_ENABLE = "judge_member_mobile_enable";//手机号识别
        public const string ALLOW_LOWCASE_CHECK = "allow_lowercase_check";//允许输入小写字母
        public const string ALLOW_TOUCH_SEARCH_CHECK = "allow_touch_search_check";//允许触屏输入搜索内容
        public const string SHOW_PAYMODE_ENABLE = "show_paymode_enable";//是否开启多种支付方式字段
        public const string ADD_PRODUCT_CHECK_STOCK = "add_product_check_stock";//增加商品的有效性检查
        public const string QUICK_SCAN_PAY = "quick_scan_pay";//极速扫码
        public const string RESERVE_TASKBAR = "reserve_taskbar";//是否保留任务栏
        public const string PRINT_BARCODE_13 = "print_barcode_13";//打印13条码
        public const string EAN13_LAST_NUM_CHECK = "EAN13_last_num_check";//EAN13末位验证码
        public const string DELETE_LOG_DAYS = "delete_log_days";//删除日志天数

        /// <summary>
        /// SHOW_BARCODE_ENABLE and SHOW_ORDERNO_ENABLE in this group are read by ShowBarcode and
        /// ShowOrderNo.
        /// </summary>
        public const string GROUP_CASHIER_PARAMETER_COMMON = "cashier_parameter_common";
        public const string TRAINING_MODE_ENABLE = "training_mode_enable";	// "开启练习模式"
        public const string CLOSE_PAYSUCCESS_VOICE = "close_paysuccess_voice";
        public const string CHECKOUT_FULLPAY_ENABLE = "check_fullpay_enable"; // "检查是否全额支付"
        public const string SHOW_BARCODE_ENABLE = "show_barcode_enable";	// "使用菜品条形码"
        public const string SHOW_ORDERNO_ENABLE = "show_orderno_enable";// "显示流水单号"   
        public const string TICKETS_NUMBER_ENABLE = "tickets_number_enable";	// "开启号牌功能" 
        public const string TICKETS_NUMBER_DIGIT = "tickets_number_digit";	// "设置号牌号长度" 
        public const string TICKETS_NUMBER_VALUE = "tickets_number_value";	// "号牌号" 
        public const string SHIFTOVER_OPTION_PARAMETER = "shiftover_option_parameter";	// 交接班可选参数 
        public const string CHECKOUT_MODE_ENABLE = "checkout_mode_enable";	// "是否允许挂单" 
        public const string CHECKOUT_NUMBER_VALUE = "checkout_number_value"; //结账单打印份数
        /// <summary>
        /// The key text itself encodes the 100 threshold, so changing the limit would also change
        /// the stored key name.
        /// </summary>
        public const string CHECKOUT_ALLOW_CHANGE_AMOUNT_GT_100 = "checkout_allow_change_amount_gt_100";//允许找零大于100
        public const string GROUP_PRINT_OPTION_PARAMETER = "print_option_parameter";	// 小票打印可选参数

        //打印参数

        public const string SHOW_KG_ENABLE = "show_kg_enable"; // "小票打印是否显示公斤"
        public const string SHOW_DISCOUNT_ENABLE = "show_discount_enable";	// "小票打印是否显示单品优惠" 
        public const string SHOW_GIFT_ENABLE = "show_gift_enable"; // "小票打印是否显示赠品" 
        /// <summary>
        /// This key's text does not match the constant's name, and neither does
        /// WEIGHT_PRINT_SALE_PRICE below it. Stored settings are keyed by the string, so the text
        /// must not be changed to match the name.
        /// </summary>
        public const string WEIGHT_NO_PRINT_QTY_AND_PRICE = "not_print_qty_price_enable";	// 称重商品不打印数量跟价格
        public const string WEIGHT_PRINT_SALE_PRICE = "print_product_price_enable"; // 称重商品打印原价

        //运营相关

        public const string GROUP_OPERATE_REMEMBER = "operate_remember"; //	运营提醒
        public const string VIP_NEW_ENTITY_CARD = "vip_new_entity_card";//办理新实体卡参数
        public const string CASHIER_SURFACE_TYPE = "cashier_surface_type";
        public const string THEME_TYPE = "theme_type";
        public const string WEIGHT_ROUND_TYPE = "weight_round_type";
        public const string MEMBER_JUDGE_TYPE = "member_judge_type";
        public const string SHOW_ONLY_STORE_MEMBER = "show_only_store_member";
        public const string SHOW_ONLY_STORE_PLUS = "show_only_store_plus";
        public const string SEARCH_COUPON_CHECK = "search_coupon_check";

        /// <summary>
        /// The rounding-related keys mix camelCase and snake_case text; each string must be used
        /// exactly as written.
        /// </summary>
        public const string MALING_CHANGE = "malingChange";
        public const string MALING_GROUP = "maling";
        public const string MALING_ENABLE = "malingEnable";
        public const string MALING_SINGLE_ENABLE = "malingSignleEnable";
        public const string MALING_RULE = "malingRule";
        public const string MALING_SINGLE_RULE = "malingSingleRule";
        public const string PAY_REAL_AMOUNT_EXCEPT_CASH = "pay_real_amount_except_cash";
        public const string CART_SHOW_SINGLE_MALING = "cart_show_single_maling";

        public const string SALE_TICK_PRINT_SIZE = "sale_tick_print_size";	// "小票打印纸张大小"
        public const string SALE_TICK_PRINT_SETTING_GROUP = "sale_tick_print_setting_group";	// 小票打印参数

        #region 设备参数   
        //副屏
        public const string VICESCREEN_GROUP = "vicescreen";
        /// <summary>
        /// EnableVice reads this key.
        /// </summary>
        public const string VICESCREEN_ENABLE = "vicescreenEnable";
        public const string VICESCREEN_PARAMETER = "vicescreenParameter";
        //客显
        public const string GUESTSHOW_GROUP = "guestshow";
        public const string GUESTSHOW_ENABLE = "guestshowEnable";
        public const string GUESTSHOW_PARAMETER = "guestshowParameter";
        //终端
        public const string TERMINAL_GROUP = "terminalGroup";
        public const string TERMINAL_ENABLE = "terminalEnable";
        public const string TERMINAL_PARAMETER = "terminalParameter";
        public const string FAST_CHECKOUT = "fastCheckout";
        //钱箱
        public const string CASHBOX_GROUP = "cashbox";
        public const string CASHBOX_ENABLE = "cashboxEnable";
        public const string CASHBOX_PARAMETER = "cashboxParameter";
        //AI识别设置
        public const string AI_INDENTIFY_GROUP = "aiIndentifyGroup";
        public const string AI_INDENTIFY_ENABLED = "aiIndentifyenabled";
        public const string AI_API_TYPE = "aiapitype";
        public const string AI_KEY_CODE = "aikeycode";
        public const string AI_REGIN_SETTING = "aireginsetting";
        public const string AI_IMAGE_SOURCE = "aiImageSource";
        public const string AI_NUMBER_OUTPUTS = "aiNumberOutputs";
        public const string AI_INDENTIFY_CROPRECT = "AI_INDENTIFY_CROPRECT";
        public const string AIStudyOutput = "AIStudyOutput";
        //HID
        public const string HID_GROUP = "HIDGroup";
        public const string HID_ENABLE = "HIDEnable";
        public const string HID_PARAMETER = "HIDParameter";
        //电子称
        public const string STEELYARD_GROUP = "steelyard";
        public const string STEELYARD_ENABLE = "SteelyardEnable";
        public const string STEELYARD_DEVICE_PARAMETER = "SteelyardDeviceParameter";
        public const string STEELYARD_ENABLE_WEIGHT_CONTINUE = "enableWeightContinue";
        //拣货参数
        public const string PICKING_COMMON_GROUP = "pickingCommon";
        public const string PICKING_COMMON_PARAMETER = "pickingCommonParameter";
        //条码秤
        public const string BARCODE_STEELYARD_GROUP = "barcodeSteelyard";
        public const string BARCODE_STEELYARD_ENABLE = "BarcodeSteelyardEnable";
        //小票打印机
        public const string TICKETPRINT_GROUP = "ticketPrint";
        public const string TICKETPRINT_ENABLE = "ticketPrintEnable";
        public const string TICKETPRINT_PARAMETER = "ticketPrintParameter";
        //会员卡读卡器
        public const string CARDREAD_GROUP = "cardread";
        public const string CARDREAD_ENABLE = "cardreadEnable";
        public const string CARDREAD_PARAMETER = "cardreadParameter";
        //畅销品配置
        public const string HOTSELLING_PRODUCT_GROUP = "hotSellingProduct";
        public const string HOTSELLING_PRODUCT_ENABLE = "hotSellingProductEnable";
        public const string HOTSELLING_PRODUCT_PARAMETER = "hotSellingProductParameter";
        public const string HOTSELLING_PRODUCT_DAYS = "hotSellingProductDays";
        //库存商品样式
        public const string PRODUCT_STYLE_GROUP = "productStyle";
        public const string PRODUCT_STYLE_ENABLE = "ProductStyleEnable";
        public const string PRODUCT_STYLE_PARAMETER = "ProductStyleParameter";
        /// <summary>
        /// 商品排序方式
        /// </summary>
        public const string PRODUCT_SORT_TYPE = "product_sort_type";
        //分类分时段设置
        public const string CATEGORY_SETTING_GROUP = "CategorySettingGroup";
        public const string CATEGORY_SETTING_ENABLE = "CategorySettingEnable";
        public const string CATEGORY_SALES_ENABLE = "CategorySalesEnable";
        public const string CATEGORY_SETTING_PARAMETER = "CategorySettingParameter";
        public const string CATEGORY_SETTING_SHOW_IDS = "CategorySettingShowIds";

        #endregion

        #region 界面显示
        /// <summary>
        /// Display colors are "#RRGGBB" hex strings.
        /// </summary>
        public const string DefaultBackColor = "#282B31";
        public const string DefaultSelectColor = "#00BAB4";
        public const string ProductNameColor = "#444444";
        public const string ProductPriceColor = "#4AB3FD";
        #endregion

        #region 配置参数

        //默认登录账号
        public static string DEFAULT_SYNC_USER;
        /// <summary>
        /// PowerOffOrderFileDataPath and OrderFileDataPath are null until startup code assigns
        /// them.
        /// </summary>
        public static string PowerOffOrderFileDataPath;
        public static string OrderFileDataPath;

        /// <summary>
        /// The notification names in this block are compile-time constants, with most following a
        /// "name:notify" or "subject:action" pattern.
        /// </summary>
        public const string SYSTEM_CLOCK_NOTIFY = "system:clock";
        public const string NETWORK_EVENT_NOTIFY = "system:network"; //网络状态事件改变通知
        public const string TOPMAIN_NOTIFY = "topmain:notify"; //标题栏信息通知
        public const string STORE_NOTIFY = "store:notify";
        public const string STEELYARD_WEIGHT_NOTIFY = "steelyard_weight:notify"; //电子称重量通知
        public const string STEELYARD_STATUS_NOTIFY = "steelyard_status:notify"; //电子称状态通知
        public const string BARCODESCALE_STATUS_NOTIFY = "barcodescale_status:notify"; //条码秤状态通知
        public const string INVENTORYCHECK_STATUS_NOTIFY = "inventorycheck_status:notify"; //盘点机状态通知
        public const string MSG_NOTIFY = "msgNotify"; //消息状态发现改变通知
        public const string MSGCENTER_NOTIFY = "msgCenter"; //打开消息中心

        public const string MENU_TITLE_CHANGED_NOTIFY = "menutitle:notify";

        public const string WAIMAI_RELOAD_DATA = "waimai_reload_data";

        public const string AUTO_PICKING_NOTIFY = "auto_picking:notify";

        public const string FRESH_SYSTEM_RESULT_NOTIFY = "freshSystemResult:notify";

        public const string VICE_ORDER_NOTIFY = "vice:order";
        public const string SECONDARY_SETTING_NOTIFY = "secondary:setting";
        public const string SECONDARY_READY_NOTIFY = "secondary:ready";

        #endregion


        /// <summary>
        /// These four market-interface names are mutable fields left null here, unlike the constant
        /// group and key names elsewhere, so they hold nothing until assigned.
        /// </summary>
        public static string MARKETINTERFACE_GROUP;
        public static string MARKETINTERFACE_ENABLE;
        public static string MARKETINTERFACE_TYPE;
        public static string MARKETINTERFACE_PARAMETER;
        public static string PrintImgPath;
        public static string NOLOGIN; //不合法

        /// <summary>
        /// STOCK_UPDATETIME stores the last update time as a double, not a DateTime; its unit is
        /// not fixed here.
        /// </summary>
        public static double STOCK_UPDATETIME;//库存接口上次更新时间   
        public static decimal STOCK_MAX_DATA;


        #region 特殊打印
        //补打单号
        public static string CHECKOUT_NO;
        /// <summary>
        /// 练习单标记
        /// </summary>
        public const string STUDYMODE_PRINTSTR = "!练习!";
        /// <summary>
        /// 补打单标记
        /// </summary>
        public const string REPRINT_SIGN = ".";

        /// <summary>
        /// The fixed order number printed in practice mode, alongside the STUDYMODE_PRINTSTR
        /// marker.
        /// </summary>
        public const string STUDYMODE_DEFAULT_ORDERNO = "999";

        #endregion

        public const string NOTORDER_REFUND_CHANGE = "notOrderRefund:change";//非订单退货主单改变

        public const string GROUP_WAIMAI = "waimai";
        public const string WEIDIAN_CONFIRM_AUTO = "weidian_confirm_auto"; //是否自动确认订单

        #region 用户设置快捷按键
        /// <summary>
        /// Shortcut key prefixes are mutable static strings ending in an underscore, so callers can
        /// append to them to build a full key.
        /// </summary>
        public static string RESTORY_KEY = "__RESTORY_KEY_";
        public static string CLOSE_KEY = "__CLOSE_KEY_";//关闭
        public static string TAB_KEY = "__TAB_KEY_";
        #endregion

        #region 不允许售卖零规格商品
        /// <summary>
        /// SHOWZEROSTOCKSPEC_GROUP is the group and SHOW_ZERO_STOCK_SPEC the setting within it.
        /// </summary>
        public const string SHOWZEROSTOCKSPEC_GROUP = "showZeroSpec";//商品-不允许售卖零规格商品
        public const string SHOW_ZERO_STOCK_SPEC = "showZeroStockSpec";
        #endregion

        #endregion
    }
}
