/*
 * Maps each ModuleKeyCode to a pair of strings: an app permission code and a web menu path. The
 * pairs are kept in a static dictionary that is filled on first access. GetModulePermission and
 * GetWebModuleUrl both read through the PermissionDic property, so the table is built before any
 * lookup runs. Each returns string.Empty when the key is absent or its stored entry is null.
 * PermissionObject holds the two strings, and because its constructor is private, code outside it
 * creates instances through the static Wrapper factory.
 */
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;


/// <summary>
/// 内建权限工具定义；
/// 注：通过统一方法处理，防止重复修改。
/// </summary>
public class PermissionUtils
{
    /// <summary>
    /// 权限打组；
    /// 参数：模块Code，权限字符；
    /// 返回：权限数据；
    /// 详情：
    /// （1）对应App代码库文件(PermissionUtils.java)；
    /// （1）权限字符 -> 对应ўeb权限字符；
    /// </summary>
    private static Dictionary<ModuleKeyCode, PermissionObject> _permissionDic;
    /// <summary>
    /// The first read builds the table and every later read returns that same instance. The getter
    /// hands out the dictionary itself, not a copy. A caller that adds, replaces or removes entries
    /// through this property changes what both lookup methods return for the rest of the process.
    /// </summary>
    public static Dictionary<ModuleKeyCode, PermissionObject> PermissionDic
    {
        get
        {
            // The null test is the only thing that triggers the build. Once the field holds a
            // dictionary it is never rebuilt, so entries added below take effect only on the first
            // access after startup.
            if (_permissionDic == null)
            {
                // The field is assigned before any entry is added. Dictionary.Add throws
                // ArgumentException on a duplicate key, so each ModuleKeyCode may appear only once
                // in this list. If an Add throws partway through, the field is already non-null,
                // and later reads return only the entries added before that point.
                _permissionDic = new Dictionary<ModuleKeyCode, PermissionObject>();
                // Entries whose code and url are both empty behave, for both lookup methods,
                // exactly like a key that is not in the table at all. Each method returns
                // string.Empty, so a caller cannot tell these two cases apart from the returned
                // strings.
                _permissionDic.Add(ModuleKeyCode.PLATFORM_MANAGER, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.ORGANIZATION_MANAGE, PermissionObject.Wrapper("", ""));
                // The first argument is the permission code and the second the web path. Here only
                // the path is set, so GetWebModuleUrl(PROMOTION_TAB) returns
                // "admin/browsertab/promotiontab/list" while GetModulePermission(PROMOTION_TAB)
                // returns an empty string.
                _permissionDic.Add(ModuleKeyCode.PROMOTION_TAB, PermissionObject.Wrapper("", "admin/browsertab/promotiontab/list"));
                _permissionDic.Add(ModuleKeyCode.SYSTEM_SETTING, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_TAB, PermissionObject.Wrapper("", "admin/browsertab/bespeaktab/list"));
                _permissionDic.Add(ModuleKeyCode.NOTIFICATION_MANAGE, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.SERVICE_PROVIDER_MANAGE, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.DICT_SETTING, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.VERSION_INFO_RPT, PermissionObject.Wrapper("", "admin/aboutsystem/list"));
                _permissionDic.Add(ModuleKeyCode.APP_SETTING, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.SHOP_STORE_SETTING, PermissionObject.Wrapper("", ""));
                _permissionDic.Add(ModuleKeyCode.HELP_DOCUMENT_RPT, PermissionObject.Wrapper("", ""));
                // Codes are stored as strings, not numbers, and callers receive exactly these
                // characters. From here the entries are grouped in blocks by their leading digit,
                // such as 10xxx, 20xxx and 30xxx, each block roughly following the order of the
                // keys.
                _permissionDic.Add(ModuleKeyCode.SALE_POINT_PRODUCT_SETTING, PermissionObject.Wrapper("10001", ""));
                _permissionDic.Add(ModuleKeyCode.CASH_PRODUCT_SETTING, PermissionObject.Wrapper("10002", ""));
                _permissionDic.Add(ModuleKeyCode.PHYSICAL_PRODUCT_SETTING, PermissionObject.Wrapper("10003", ""));
                _permissionDic.Add(ModuleKeyCode.UNIT_SETTING, PermissionObject.Wrapper("10004", ""));
                _permissionDic.Add(ModuleKeyCode.BRAND_SETTING, PermissionObject.Wrapper("10005", ""));
                _permissionDic.Add(ModuleKeyCode.PICTURE_SETTING, PermissionObject.Wrapper("10006", ""));
                _permissionDic.Add(ModuleKeyCode.PACKING_UNIT_SETTING, PermissionObject.Wrapper("10007", ""));
                // PRODUCX_QUERY_PRICE and PRODUCT_QUERY_PRICE, the latter added further down, are
                // separate keys with separate codes. A lookup of PRODUCX_QUERY_PRICE gives "10008"
                // and one of PRODUCT_QUERY_PRICE gives "30011", so the right enum member must be
                // passed.
                _permissionDic.Add(ModuleKeyCode.PRODUCX_QUERY_PRICE, PermissionObject.Wrapper("10008", ""));
                _permissionDic.Add(ModuleKeyCode.BATCH_UPDATE_PRODUCT_PRICE, PermissionObject.Wrapper("10009", ""));
                _permissionDic.Add(ModuleKeyCode.SERVICE_PRODUCT_SETTING, PermissionObject.Wrapper("10010", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_TYPE_SETTING, PermissionObject.Wrapper("10011", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_ADD_ATTRIBUTE, PermissionObject.Wrapper("10012", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_WAREHOUSE_SETTING, PermissionObject.Wrapper("10013", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_RECHARGE_BONUS_RECORD, PermissionObject.Wrapper("10014", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_SALE_RECORD, PermissionObject.Wrapper("10015", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_CAVING_RECORD, PermissionObject.Wrapper("10016", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_COMMISSION_RECORD, PermissionObject.Wrapper("10017", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_WEEK_MONTH_REPORT, PermissionObject.Wrapper("10018", ""));
                _permissionDic.Add(ModuleKeyCode.EMPLOYEE_PROPERTY_TOTAL_RECORD, PermissionObject.Wrapper("10019", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_POINT_TRADE_RECORD, PermissionObject.Wrapper("10020", ""));
                _permissionDic.Add(ModuleKeyCode.SECURITY_CHECK_SETTING, PermissionObject.Wrapper("10021", ""));
                _permissionDic.Add(ModuleKeyCode.SECURITY_CHECK_PROJECT, PermissionObject.Wrapper("10022", ""));
                _permissionDic.Add(ModuleKeyCode.SECURITY_CHECK_RECORD, PermissionObject.Wrapper("10023", ""));
                _permissionDic.Add(ModuleKeyCode.SECURITY_CHECK_STORE_SETTING, PermissionObject.Wrapper("10024", ""));
                _permissionDic.Add(ModuleKeyCode.SECURITY_CHECK_STORE_RECORD, PermissionObject.Wrapper("10025", ""));
                _permissionDic.Add(ModuleKeyCode.CHECK_RECORD, PermissionObject.Wrapper("10026", ""));
                _permissionDic.Add(ModuleKeyCode.WORKING_REMIND, PermissionObject.Wrapper("10027", ""));
                _permissionDic.Add(ModuleKeyCode.BILLBOARD_RECORD, PermissionObject.Wrapper("10028", ""));
                _permissionDic.Add(ModuleKeyCode.ELEMENT_SETTING, PermissionObject.Wrapper("10029", ""));
                _permissionDic.Add(ModuleKeyCode.TRIGGER_RECORD, PermissionObject.Wrapper("10030", ""));
                _permissionDic.Add(ModuleKeyCode.ELEMENT_RECORD, PermissionObject.Wrapper("10031", ""));
                _permissionDic.Add(ModuleKeyCode.PICTURE_REPORT, PermissionObject.Wrapper("10032", ""));
                _permissionDic.Add(ModuleKeyCode.PUBLIC_TOILET_SETTING, PermissionObject.Wrapper("10033", ""));
                _permissionDic.Add(ModuleKeyCode.ORGANIZATION_WORK_SCHEDULING, PermissionObject.Wrapper("10034", ""));
                _permissionDic.Add(ModuleKeyCode.CHECK_SCORE_SETTING, PermissionObject.Wrapper("10035", ""));
                _permissionDic.Add(ModuleKeyCode.ORGANIZATION_ATTENDANCE_SETTING, PermissionObject.Wrapper("10036", ""));
                _permissionDic.Add(ModuleKeyCode.ORGANIZATION_DUTY_MANAGE, PermissionObject.Wrapper("10037", ""));
                // Lookups go by key alone, so neither the order of the Add calls nor the numeric
                // order of the code strings has any effect. This entry carries 10047 although it
                // sits between 10037 and 10038.
                _permissionDic.Add(ModuleKeyCode.ORGANIZATION_CHECK_SETTLE, PermissionObject.Wrapper("10047", ""));
                _permissionDic.Add(ModuleKeyCode.CLEAN_TRIGGER_RECORD, PermissionObject.Wrapper("10038", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_SET_MEMBER_GROUP, PermissionObject.Wrapper("10039", ""));
                _permissionDic.Add(ModuleKeyCode.SYSTEM_CLEAN_CONTACT_WARN, PermissionObject.Wrapper("10040", ""));
                _permissionDic.Add(ModuleKeyCode.CARD_CATEGORY_SETTING, PermissionObject.Wrapper("20001", ""));
                _permissionDic.Add(ModuleKeyCode.CARD_COUPON_CATEGORY_SETTING, PermissionObject.Wrapper("20002", ""));
                // Code values in a block need not be contiguous: this block goes from 20002
                // straight to 20004. Nothing in this class checks that codes are unique either, so
                // two keys could share a code string without any error.
                _permissionDic.Add(ModuleKeyCode.MEMBER_GROUP_SETTING, PermissionObject.Wrapper("20004", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_IN_SYSTEM, PermissionObject.Wrapper("20005", ""));
                _permissionDic.Add(ModuleKeyCode.DELETE_AND_CANCEL, PermissionObject.Wrapper("20006", ""));
                _permissionDic.Add(ModuleKeyCode.CARD_BUSINESS, PermissionObject.Wrapper("20007", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_RECORD, PermissionObject.Wrapper("20008", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_OPRATE_RECORD, PermissionObject.Wrapper("20009", ""));
                _permissionDic.Add(ModuleKeyCode.CHARGE_BY_DEPOSIT_CARD, PermissionObject.Wrapper("20010", ""));
                _permissionDic.Add(ModuleKeyCode.CHARGE_BY_TIMES_CARD, PermissionObject.Wrapper("20011", ""));
                _permissionDic.Add(ModuleKeyCode.CHARGE_BY_COUPON, PermissionObject.Wrapper("20012", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_CHARGE_RECORD, PermissionObject.Wrapper("20013", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CHARGE_RECORD, PermissionObject.Wrapper("20014", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_DEPOSIT_RECORD, PermissionObject.Wrapper("20015", ""));
                // From here many entries set both strings. For example, MEMBER_INTEGRAL_TOTAL
                // below yields "20017" from GetModulePermission and
                // "admin/member/point/report/list" from GetWebModuleUrl, each read from the same
                // PermissionObject.
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_RECORD, PermissionObject.Wrapper("20016", "admin/browsertab/cardtab/list"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_TOTAL, PermissionObject.Wrapper("20017", "admin/member/point/report/list"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_SETTING, PermissionObject.Wrapper("20018", "admin/report/member/point/exchange"));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_CHANGE_MODIFY_INTEGRAL, PermissionObject.Wrapper("20034", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_REPAIR, PermissionObject.Wrapper("20035", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_JIFENFP, PermissionObject.Wrapper("20036", ""));
                _permissionDic.Add(ModuleKeyCode.CARD_AMOUNT_CHANGE, PermissionObject.Wrapper("20037", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_TIME_BESTOW, PermissionObject.Wrapper("20038", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_MAXTIME_BESTOW, PermissionObject.Wrapper("20039", ""));
                // This entry uses 20021 after entries numbered up to 20039. The grouping by number
                // is only a convention in the list; the dictionary ignores it.
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_ADJUST, PermissionObject.Wrapper("20021", "admin/report/member/point/adjust"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_CLEAN, PermissionObject.Wrapper("20022", ""));
                _permissionDic.Add(ModuleKeyCode.MEMBER_INTEGRAL_CONVERT, PermissionObject.Wrapper("20033", "admin/report/member/point/product"));
                _permissionDic.Add(ModuleKeyCode.BALANCE_MANAGE, PermissionObject.Wrapper("20023", "admin/card/amount/change/list"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_CARD_ANALYSIS, PermissionObject.Wrapper("20024", "admin/personal/card/analysis/list"));
                _permissionDic.Add(ModuleKeyCode.VIP_SET_MEAL_RECHARGE_GIFT, PermissionObject.Wrapper("20025", "admin/store/card/analysis/list"));
                _permissionDic.Add(ModuleKeyCode.VIP_BALANCE_SET_MEAL_RECHARGE_GIFT, PermissionObject.Wrapper("20026", "admin/card/recharge/rpt"));
                _permissionDic.Add(ModuleKeyCode.MIX_BUSINESS_RECORD, PermissionObject.Wrapper("20027", "admin/card/consume/rpt"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_TIMES_RECHARGE_DETAIL, PermissionObject.Wrapper("20028", "admin/times/recharge/detail/list"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_TIMES_RECHARGE, PermissionObject.Wrapper("20029", "admin/times/recharge/rpt"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_TIMES_CONSUME_DETAIL, PermissionObject.Wrapper("20030", "admin/times/consume/detail/list"));
                _permissionDic.Add(ModuleKeyCode.MEMBER_TIMES_CONSUME, PermissionObject.Wrapper("20031", "admin/times/consume/rpt"));
                _permissionDic.Add(ModuleKeyCode.SELL_BUSINESS, PermissionObject.Wrapper("30001", ""));
                _permissionDic.Add(ModuleKeyCode.SELL_GIVING_BUSINESS, PermissionObject.Wrapper("30002", ""));
                _permissionDic.Add(ModuleKeyCode.REFUND_BUSINESS, PermissionObject.Wrapper("30003", ""));
                _permissionDic.Add(ModuleKeyCode.CASH_BUSINESS, PermissionObject.Wrapper("30004", ""));
                _permissionDic.Add(ModuleKeyCode.CASH_OUT_BUSINESS, PermissionObject.Wrapper("30005", ""));
                _permissionDic.Add(ModuleKeyCode.SALE_BUSINESS_RECORD, PermissionObject.Wrapper("30006", ""));
                // Web paths are plain relative strings with no leading slash. They are returned
                // unchanged, so any base address or separator has to be added by the caller.
                _permissionDic.Add(ModuleKeyCode.SALE_PRODUCT_SKU_DETAIL_RPT, PermissionObject.Wrapper("30007", "admin/report/deposit/list"));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_SALE_SUMMARY_RPT, PermissionObject.Wrapper("30008", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_SALE_DETAIL_RPT, PermissionObject.Wrapper("30009", "admin/cross/pick/store"));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_SALE_DETAIL_PROFIT_RPT, PermissionObject.Wrapper("30010", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_QUERY_PRICE, PermissionObject.Wrapper("30011", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_ORDER, PermissionObject.Wrapper("40001", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_RECEIPT, PermissionObject.Wrapper("40002", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_RETURN, PermissionObject.Wrapper("40003", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_RETURN_RECEIPT, PermissionObject.Wrapper("40004", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_PRODUCT_MAPPING, PermissionObject.Wrapper("40005", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_DETAIL_RPT, PermissionObject.Wrapper("40006", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_SUMMARY_RPT, PermissionObject.Wrapper("40007", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_RETURN_DETAIL_RPT, PermissionObject.Wrapper("40008", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_RETURN_SUMMARY_RPT, PermissionObject.Wrapper("40009", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_PROFIT_RPT, PermissionObject.Wrapper("40010", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_PURCHASE_EXPENSE_INPUT, PermissionObject.Wrapper("40011", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_RECON_LIST, PermissionObject.Wrapper("40012", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_RECON_DETAIL, PermissionObject.Wrapper("40013", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_RECON_HISTORY, PermissionObject.Wrapper("40014", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_STORE_RETURN_ALERT, PermissionObject.Wrapper("40015", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_STORE_RETURN_HISTORY, PermissionObject.Wrapper("40016", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_SETTLE_RECEIVED_ORDER, PermissionObject.Wrapper("40017", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_PURCHASE_SETTLE_RECEIVED_PAY, PermissionObject.Wrapper("40018", ""));
                _permissionDic.Add(ModuleKeyCode.SUPPLIER_ACCOUNT_SETTING, PermissionObject.Wrapper("40019", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_SALE_WAREHOUSE, PermissionObject.Wrapper("50001", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_LOSS_WAREHOUSE, PermissionObject.Wrapper("50002", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_INVENTORY_STOCK, PermissionObject.Wrapper("50003", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_FETCH_STOCK, PermissionObject.Wrapper("50004", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_FETCH_RETURN_STOCK, PermissionObject.Wrapper("50005", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_MOVE_STOCK, PermissionObject.Wrapper("50006", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_ASSEMBLY_STOCK, PermissionObject.Wrapper("50007", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_DISASSEMBLE_STOCK, PermissionObject.Wrapper("50008", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_INVENTORY_FIXED_STOCK, PermissionObject.Wrapper("50009", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_SALE_WAREHOUSE_RPT, PermissionObject.Wrapper("50010", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_LOSS_WAREHOUSE_RPT, PermissionObject.Wrapper("50011", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_INVENTORY_STOCK_RPT, PermissionObject.Wrapper("50012", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_FETCH_STOCK_RPT, PermissionObject.Wrapper("50013", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_FETCH_RETURN_STOCK_RPT, PermissionObject.Wrapper("50014", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_MOVE_STOCK_RPT, PermissionObject.Wrapper("50015", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_ASSEMBLE_STOCK_RPT, PermissionObject.Wrapper("50016", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_DISASSEMBLE_STOCK_RPT, PermissionObject.Wrapper("50017", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_INVENTORY_FIXED_STOCK_RPT, PermissionObject.Wrapper("50018", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_STOCK_BEGIN_INIT, PermissionObject.Wrapper("50019", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_STOCK_BEGIN_DELETE, PermissionObject.Wrapper("50020", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_STOCK_BEGIN_FAST_ADD, PermissionObject.Wrapper("50021", ""));
                _permissionDic.Add(ModuleKeyCode.PRODUCT_STOCK_UNIT_TRANFROM, PermissionObject.Wrapper("50022", ""));
                _permissionDic.Add(ModuleKeyCode.OTHER_LOGISTICS_CHECK_STOCK, PermissionObject.Wrapper("50023", "admin/other/storage/out/ticket/list"));
                _permissionDic.Add(ModuleKeyCode.OTHER_GET_GOODS, PermissionObject.Wrapper("50024", "admin/other/storage/ticket/list"));
                _permissionDic.Add(ModuleKeyCode.SALE_OUT_DEPOT_ORDER, PermissionObject.Wrapper("50025", ""));
                _permissionDic.Add(ModuleKeyCode.SALE_IN_DEPOT_ORDER, PermissionObject.Wrapper("50026", ""));
                _permissionDic.Add(ModuleKeyCode.NEW_PRODUCT_LIST, PermissionObject.Wrapper("50033", "admin/newProduct/list"));
                _permissionDic.Add(ModuleKeyCode.SYSTEM_MESSAGE_RECORD, PermissionObject.Wrapper("60001", ""));
                _permissionDic.Add(ModuleKeyCode.OPRATE_MESSAGE_RECORD, PermissionObject.Wrapper("60002", ""));
                _permissionDic.Add(ModuleKeyCode.DAILY_ADJUST_PRODUCT_PRICE, PermissionObject.Wrapper("60003", "admin/adjustPrice/list"));
                // In this block every entry has both a code and a path, so both lookup methods
                // return non-empty strings for these keys.
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_ORDER, PermissionObject.Wrapper("70001", "admin/purchaseorder/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_RECEIPT, PermissionObject.Wrapper("70002", "admin/purchasereceipt/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_RETURN, PermissionObject.Wrapper("70003", "admin/purchasereturn/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_SALE_RECORD, PermissionObject.Wrapper("70004", "admin/purchase/promotion/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_GOODS_CHECK_SETTING, PermissionObject.Wrapper("70005", "admin/supplier/bill/ly/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_SETTLE_SETTING, PermissionObject.Wrapper("70006", "admin/supplier/bill/dx/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_CAVE_SETTLE_SETTING, PermissionObject.Wrapper("70007", "admin/supplier/bill/kldx/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_EXPENSE_SETTING, PermissionObject.Wrapper("70008", "admin/supplier/fee/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_SUPPLIER_PRE_AMOUNT, PermissionObject.Wrapper("70009", "admin/supplier/prepay/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_SUPPLIER_SETTLE_OUT, PermissionObject.Wrapper("70010", "admin/supplier/settle/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_SUPPLIER_PAY, PermissionObject.Wrapper("70011", "admin/supplier/pay/list"));
                _permissionDic.Add(ModuleKeyCode.CANCEL_APPLY_BILLING_RECORD, PermissionObject.Wrapper("70012", "admin/compensation/list"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_DETAIL_RPT, PermissionObject.Wrapper("70013", "admin/purchase/detail/rpt"));
                _permissionDic.Add(ModuleKeyCode.LOGISTICS_PURCHASE_SUMMARY_RPT, PermissionObject.Wrapper("70014", "admin/purchase/summary/rpt"));
                _permissionDic.Add(ModuleKeyCode.SALE_SUPPLIER_GOODS_CHECK_SETTING, PermissionObject.Wrapper("70015", "admin/supplier/ly/query/list"));
                _permissionDic.Add(ModuleKeyCode.SALE_SUPPLIER_SETTLE_SETTING, PermissionObject.Wrapper("70016", "admin/supplier/dx/query/list"));
                _permissionDic.Add(ModuleKeyCode.SALE_SUPPLIER_CAVE_SETTLE, PermissionObject.Wrapper("70017", "admin/supplier/kldx/query/list"));
                _permissionDic.Add(ModuleKeyCode.ADMIN_PROMOTION_SCHEDULE, PermissionObject.Wrapper("80001", "admin/promotion/schedule/list"));
                _permissionDic.Add(ModuleKeyCode.ADMIN_PROMOTION_TICKET, PermissionObject.Wrapper("80002", "admin/promotion/ticket/list"));
                _permissionDic.Add(ModuleKeyCode.ADMIN_PROMOTION_QUERY, PermissionObject.Wrapper("80003", "admin/promotion/query/list"));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_WORK_SETTING, PermissionObject.Wrapper("90001", "admin/bespeak/worker"));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_TIME_SETTING, PermissionObject.Wrapper("90002", "admin/bespeak/shifts"));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_CALENDAR_SETTING, PermissionObject.Wrapper("90003", "admin/bespeak/scheduling"));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_WX_BESPEAK_RECORD, PermissionObject.Wrapper("90004", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_APP_BESPEAK_RECORD, PermissionObject.Wrapper("90005", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_RETAIL_RECORD, PermissionObject.Wrapper("90006", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_ADMIN_RECORD, PermissionObject.Wrapper("90007", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_BIG_SLIDING_MANAGE, PermissionObject.Wrapper("90008", ""));
                _permissionDic.Add(ModuleKeyCode.BESPEAK_XIAOER_SLIDING_MANAGE, PermissionObject.Wrapper("90009", ""));
                // This is the last entry. Any ModuleKeyCode value not added above is absent from
                // the table, and both lookup methods return string.Empty for it.
                _permissionDic.Add(ModuleKeyCode.MINI_PROGRAM_USER, PermissionObject.Wrapper("90010", "admin/account/login"));
            }
            // This returns the cached instance, both on the call that just built it and on every
            // later call.
            return _permissionDic;
        }
    }

    /// <summary>
    /// 获取模块权限价值；
    /// </summary>
    /// <param name="code">模块Code</param>
    /// <returns>权限字符串</returns>
    public static string GetModulePermission(ModuleKeyCode code)
    {
        // The key is checked first because the dictionary indexer throws KeyNotFoundException for
        // an absent key. With this check, an unknown code becomes an empty string instead of an
        // exception. Reading PermissionDic here also forces the lazy build if nothing has touched
        // the table yet.
        if (PermissionDic.ContainsKey(code))
        {
            // This reads PermissionDic through the getter again, which returns the same cached
            // dictionary, so the entry found is the one the ContainsKey test just confirmed.
            PermissionObject item = PermissionDic[code];
            // Entries created by Wrapper are never null, but the dictionary is public and mutable.
            // A caller could store null under a key, and this guard maps that case to an empty
            // string instead of a NullReferenceException.
            if (item == null)
                return string.Empty;
            // Code is returned as stored. It is empty for entries built with "" and would be null
            // if Wrapper had been given null, because the constructor overwrites the field's
            // string.Empty default. The empty-string result is therefore guaranteed only for the
            // absent-key and null-entry paths.
            return item.Code;
        }
        // Unknown keys yield an empty string, the same value as keys registered with an empty
        // code.
        return string.Empty;
    }

    /// <summary>
    /// 获取模块Web权限价值；
    /// </summary>
    /// <param name="code">模块Code</param>
    /// <returns>权限字符串</returns>
    public static string GetWebModuleUrl(ModuleKeyCode code)
    {
        // This mirrors GetModulePermission step for step but returns the Url field. The check
        // avoids KeyNotFoundException, and the first call through PermissionDic builds the table.
        if (PermissionDic.ContainsKey(code))
        {
            // Like the permission lookup, this fetches the entry a second time through the cached
            // dictionary after the ContainsKey test.
            PermissionObject item = PermissionDic[code];
            // A null entry can only come from a caller writing into the public dictionary. It is
            // reported as an empty path instead of raising an exception.
            if (item == null)
                return string.Empty;
            // The path is returned as stored. For example, OTHER_GET_GOODS gives
            // "admin/other/storage/ticket/list", while SALE_OUT_DEPOT_ORDER, registered with an
            // empty path, gives "". Like Code, this would be null if Wrapper had received a null
            // url.
            return item.Url;
        }
        // An absent key and a key registered with an empty path both come back as string.Empty.
        return string.Empty;
    }
}

/// <summary>
/// 权限词汇
/// </summary>
public class PermissionObject
{
    /// <summary>
    /// 权限原始值；
    /// </summary>
    public string Code = string.Empty;

    /// <summary>
    /// 对应Web菜单值；
    /// </summary>
    public string Url = string.Empty;

    /// <summary>
    /// The field initializers run first and set both fields to string.Empty. This body then
    /// replaces them with the arguments, so the defaults remain only if "" is passed in.
    /// </summary>
    private PermissionObject(string code, string url)
    {
        // The arguments are stored without trimming or validation. Whatever string, including
        // null, is passed to Wrapper is exactly what the lookup methods later return.
        Code = code;
        Url = url;
    }

    /// <summary>
    /// 对象包装器；
    /// 注：不建议使用new创建新实例；
    /// </summary>
    /// <param name="code">权限原始值</param>
    /// <param name="url">对应Web菜单值</param>
    /// <returns></returns>
    public static PermissionObject Wrapper(string code, string url)
    {
        // Each call creates a new instance; nothing is cached or shared. Two calls with equal
        // arguments give distinct objects. Code and Url stay public fields, so an instance can
        // still be changed after it is created and stored in the table.
        return new PermissionObject(code, url);
    }
}
