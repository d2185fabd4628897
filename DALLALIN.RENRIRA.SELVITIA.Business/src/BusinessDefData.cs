using VelviNix;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using System.Collections.Concurrent;

namespace DALLALIN.RENRIRA.SELVITIA.Business
{
    /// <summary>
    /// 业务数据定义
    /// </summary>
    public static class BusinessDefData
    {
        /// <summary>
        /// 所有审核状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllAuditStatus =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未审核", Value = 0 },
            new TextValueVModel<int> { Text = "已审核", Value = 1 },
        ];

        /// <summary>
        /// 审核状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AuditStatus = AllAuditStatus.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取审核状态名称
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetAuditStatusName(int status) => AuditStatus.FirstOrDefault(o => o.Value == status)?.Text ?? string.Empty;

        /// <summary>
        /// 所有批零审核状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllWholesaleAuditStatus =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未审核", Value = 0 },
            new TextValueVModel<int> { Text = "已审核", Value = 1 },
        ];

        /// <summary>
        /// 批零审核状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> WholesaleAuditStatus = AllWholesaleAuditStatus.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取审核状态名称
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetWholesaleAuditStatusName(int status) => WholesaleAuditStatus.FirstOrDefault(o => o.Value == status)?.Text ?? string.Empty;

        /// <summary>
        /// 所有盘点状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllInventoryCheckStatus =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "新建", Value = 0 },
            new TextValueVModel<int> { Text = "盘点中", Value = 1 },
            new TextValueVModel<int> { Text = "已完成", Value = 2 },
        ];

        /// <summary>
        /// 盘点状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> InventoryCheckStatus = AllInventoryCheckStatus.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取盘点状态名称
        /// </summary>
        /// <param name="checkStatus"></param>
        /// <returns></returns>
        public static string GetInventoryCheckStatusName(int checkStatus) => InventoryCheckStatus.FirstOrDefault(o => o.Value == checkStatus)?.Text ?? string.Empty;

        /// <summary>
        /// 所有盘点类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllInventoryCheckType =
        [
            new TextValueVModel<int> { Text = "全部", Value = 0, IsDefault = true },
            new TextValueVModel<int> { Text = "全场盘点", Value = 1 },
            new TextValueVModel<int> { Text = "单品盘点", Value = 2 },
            new TextValueVModel<int> { Text = "品类盘点", Value = 3 },
            new TextValueVModel<int> { Text = "品牌盘点", Value = 4 },
            new TextValueVModel<int> { Text = "供应商盘点", Value = 5 },
        ];

        /// <summary>
        /// 盘点类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> InventoryCheckType = AllInventoryCheckType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取盘点类型名称
        /// </summary>
        /// <param name="checkType"></param>
        /// <returns></returns>
        public static string GetInventoryCheckTypeName(int checkType) => InventoryCheckType.FirstOrDefault(o => o.Value == checkType)?.Text ?? string.Empty;

        /// <summary>
        /// 所有供应商经营类型
        /// </summary>
        public static readonly List<TextValueVModel<string>> AllSupplierManagerType =
        [
            new TextValueVModel<string> { Text = "全部", Value = string.Empty, IsDefault = true },
            new TextValueVModel<string> { Text = "购销", Value = "G" },
            new TextValueVModel<string> { Text = "代销", Value = "D" },
            new TextValueVModel<string> { Text = "联营", Value = "L" },
            new TextValueVModel<string> { Text = "扣率代销", Value = "K" },
        ];

        /// <summary>
        /// 供应商经营类型
        /// </summary>
        public static readonly List<TextValueVModel<string>> SupplierManagerType = AllSupplierManagerType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取供应商经营类型名称
        /// </summary>
        /// <param name="managerType"></param>
        /// <returns></returns>
        public static string GetSupplierManagerTypeName(string managerType) => SupplierManagerType.FirstOrDefault(o => o.Value == managerType)?.Text ?? string.Empty;

        /// <summary>
        /// 所有供应商往来类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllSupplierDealType =
        [
            new TextValueVModel<int> { Text = "全部", Value = 0, IsDefault = true },
            new TextValueVModel<int> { Text = "临时指定", Value = 1 },
            new TextValueVModel<int> { Text = "指定账期", Value = 2 },
            new TextValueVModel<int> { Text = "指定日期", Value = 3 },
            new TextValueVModel<int> { Text = "货到付款", Value = 4 },
        ];

        /// <summary>
        /// 供应商往来类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> SupplierDealType = AllSupplierDealType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取供应商往来类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetSupplierDealTypeName(int value) => SupplierDealType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有供应商默认价格
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllSupplierDefaultPrice =
        [
            new TextValueVModel<int> { Text = "全部", Value = 0, IsDefault = true },
            new TextValueVModel<int> { Text = "档案进价", Value = 1 },
            new TextValueVModel<int> { Text = "最新进价", Value = 2 },
            new TextValueVModel<int> { Text = "约定进价", Value = 3 },
        ];

        /// <summary>
        /// 供应商默认价格
        /// </summary>
        public static readonly List<TextValueVModel<int>> SupplierDefaultPrice = AllSupplierDefaultPrice.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取供应商默认价格名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetSupplierDefaultPriceName(int value) => SupplierDefaultPrice.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有企业类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllCompanyType =
        [
            new TextValueVModel<int> { Text = "全部", Value = 0, IsDefault = true },
            new TextValueVModel<int> { Text = "国有", Value = 1 },
            new TextValueVModel<int> { Text = "民营", Value = 2 },
            new TextValueVModel<int> { Text = "合资", Value = 3 },
            new TextValueVModel<int> { Text = "外资", Value = 4 },
            new TextValueVModel<int> { Text = "个体", Value = 5 },
        ];

        /// <summary>
        /// 企业类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> CompanyType = AllCompanyType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取企业类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetCompanyTypeName(int value) => CompanyType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有关联单（收货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllRefStatusForReceive =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未收货", Value = 1 },
            new TextValueVModel<int> { Text = "部分收货", Value = 2 },
            new TextValueVModel<int> { Text = "已全部收货", Value = 3 },
            new TextValueVModel<int> { Text = "已终止", Value = 4 },
        ];

        /// <summary>
        /// 关联单（收货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> RefStatusForReceive = AllRefStatusForReceive.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取关联单（收货）名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetRefStatusNameForReceive(int value) => RefStatusForReceive.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有关联单（发货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllRefStatusForDeliver =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未发货", Value = 1 },
            new TextValueVModel<int> { Text = "部分发货", Value = 2 },
            new TextValueVModel<int> { Text = "已全部发货", Value = 3 },
            new TextValueVModel<int> { Text = "已终止", Value = 4 },
        ];

        /// <summary>
        /// 关联单（发货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> RefStatusForDeliver = AllRefStatusForDeliver.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取关联单（发货）名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetRefStatusNameForDeliver(int value) => RefStatusForDeliver.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有关联单（退货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllRefStatusForReturn =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未退货", Value = 1 },
            new TextValueVModel<int> { Text = "部分退货", Value = 2 },
            new TextValueVModel<int> { Text = "全部退货", Value = 3 },
        ];

        /// <summary>
        /// 关联单（退货）
        /// </summary>
        public static readonly List<TextValueVModel<int>> RefStatusForReturn = AllRefStatusForReturn.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取关联单（退货）名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetRefStatusNameForReturn(int value) => RefStatusForReturn.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有商品选择排序选项
        /// </summary>
        public static readonly List<SortOptionVModel> TicketProductSortOptions =
        [
            new SortOptionVModel { SortText = "创建时间", SortName = "createDate" },
            new SortOptionVModel { SortText = "库存", SortName = "quantity" }
        ];

        /// <summary>
        /// 所有结算状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllSettleStatus =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未结算", Value = 0 },
            new TextValueVModel<int> { Text = "部分结算", Value = 1 },
            new TextValueVModel<int> { Text = "已结算", Value = 2 },
        ];

        /// <summary>
        /// 结算状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> SettleStatus = AllSettleStatus.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取结算状态名称
        /// </summary>
        /// <param name="value"></param>
        public static string GetSettleStatusName(int value) => SettleStatus.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有退款状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllSettleStatusForReturn =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "未退款", Value = 0 },
            new TextValueVModel<int> { Text = "部分退款", Value = 1 },
            new TextValueVModel<int> { Text = "已退款", Value = 2 },
        ];

        /// <summary>
        /// 退款状态
        /// </summary>
        public static readonly List<TextValueVModel<int>> SettleStatusForReturn = AllSettleStatusForReturn.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取退款状态名称
        /// </summary>
        /// <param name="value"></param>
        public static string GetSettleStatusNameForReturn(int value) => SettleStatusForReturn.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有是否选项
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllYesNo =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "是", Value = 1 },
            new TextValueVModel<int> { Text = "否", Value = 0 },
        ];

        /// <summary>
        /// 是否选项
        /// </summary>
        public static readonly List<TextValueVModel<int>> YesNo = AllYesNo.FindAll(o => !o.IsDefault);


        /// <summary>
        /// Running counter read by each AllMenus entry through MenuIndex++, so entries get Index
        /// values in list order. The list currently has thirteen entries, so "盘点申请" gets 0, "会员管理"
        /// gets 12, and the counter ends at 13. Inserting, removing or reordering an entry shifts
        /// the Index of every entry after it, so anything stored against an Index value would then
        /// point at a different menu.
        /// </summary>
        private static int MenuIndex = 0;

        /// <summary>
        /// 所有菜单
        /// </summary>
        public static List<MenuVModel> AllMenus =
        [
            new MenuVModel
            {
                // PageName and GroupName place the entry within the menu. Entries of one group are
                // written next to each other, so their Index values are consecutive. Sign,
                // RedirectUrl and ImgUrl are plain strings copied as written. The post-increment
                // gives this first entry Index 0 and leaves MenuIndex at 1 for the next entry.
                PageName = "业务",
                GroupName = "盘点",
                Sign = "InventoryApply",
                Name = "盘点申请",
                Class = "menu__item--blue",
                ImgUrl = "/images/icons/menu/inventory_apply.png",
                RedirectUrl = "inventory/apply/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "盘点",
                Sign = "InventoryQuick",
                Name = "快速盘点单",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/inventory_quick.png",
                RedirectUrl = "inventory/quick/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "盘点",
                Sign = "InventoryCheck",
                Name = "库存盘点单",
                Class = "menu__item--green",
                ImgUrl = "/images/icons/menu/inventory_check.png",
                RedirectUrl = "inventory/check/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "盘点",
                Sign = "InventoryVariance",
                Name = "差异处理单",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/inventory_variance.png",
                RedirectUrl = "inventory/variance/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "采购管理",
                Sign = "Supplier",
                Name = "供应商",
                Class = "menu__item--green",
                ImgUrl = "/images/icons/menu/supplier.png",
                RedirectUrl = "purchase/supplier/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "采购管理",
                Sign = "PurchaseOrder",
                Name = "采购订单",
                Class = "menu__item--purple",
                ImgUrl = "/images/icons/menu/purchase_order.png",
                RedirectUrl = "purchase/order/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "采购管理",
                Sign = "PurchaseReceipt",
                Name = "采购入库",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/purchase_receipt.png",
                RedirectUrl = "purchase/receipt/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "采购管理",
                Sign = "PurchaseReturn",
                Name = "采购退货",
                Class = "menu__item--green",
                ImgUrl = "/images/icons/menu/purchase_return.png",
                RedirectUrl = "purchase/return/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "批发管理",
                Sign = "Customer",
                Name = "批发客户",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/customer.png",
                RedirectUrl = "wholesale/customer/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "批发管理",
                Sign = "WholesaleOrder",
                Name = "批发订单",
                Class = "menu__item--blue",
                ImgUrl = "/images/icons/menu/wholesale_order.png",
                RedirectUrl = "wholesale/order/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "批发管理",
                Sign = "WholesaleSell",
                Name = "批发销售单",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/wholesale_sell.png",
                RedirectUrl = "wholesale/sell/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "批发管理",
                Sign = "WholesaleReturn",
                Name = "批发退货单",
                Class = "menu__item--green",
                ImgUrl = "/images/icons/menu/wholesale_return.png",
                RedirectUrl = "wholesale/return/list",
                Index = MenuIndex++
            },
            new MenuVModel
            {
                PageName = "业务",
                GroupName = "会员管理",
                Sign = "Member",
                Name = "会员管理",
                Class = "menu__item--orange",
                ImgUrl = "/images/icons/menu/member.png",
                RedirectUrl = "member/list",
                Index = MenuIndex++
            },
        ];

        /// <summary>
        /// 所有往来类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllCustomerDealType =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "临时指定", Value = 0 },
            new TextValueVModel<int> { Text = "指定账期", Value = 1 },
            new TextValueVModel<int> { Text = "指定日期", Value = 2 },
            new TextValueVModel<int> { Text = "现款现结", Value = 3 },
        ];

        /// <summary>
        /// 往来类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> CustomerDealType = AllCustomerDealType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取往来类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetAllCustomerDealTypeName(int value) => CustomerDealType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;


        /// <summary>
        /// 所有性别类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllSex =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "女", Value = 0 },
            new TextValueVModel<int> { Text = "男", Value = 1 },
            new TextValueVModel<int> { Text = "保密", Value = 2 },
        ];

        /// <summary>
        /// 性别类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> Sex = AllSex.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取性别类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetSexName(int value) => Sex.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有日历类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllDateType =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "农历", Value = 0 },
            new TextValueVModel<int> { Text = "公历", Value = 1 },
        ];

        /// <summary>
        /// 日历类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> DateType = AllDateType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取日历类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDateTypeName(int value) => DateType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有证件类型
        /// </summary>
        public static readonly List<TextValueVModel<string>> AllCryType =
        [
            new TextValueVModel<string> { Text = "全部", Value = string.Empty, IsDefault = true },
            new TextValueVModel<string> { Text = "身份证", Value = "01" },
            new TextValueVModel<string> { Text = "驾照", Value = "02" },
            new TextValueVModel<string> { Text = "军官证", Value = "03" },
            new TextValueVModel<string> { Text = "护照", Value = "04" },
            new TextValueVModel<string> { Text = "学生证", Value = "05" },
            new TextValueVModel<string> { Text = "其他", Value = "06" },
        ];

        /// <summary>
        /// 证件类型
        /// </summary>
        public static readonly List<TextValueVModel<string>> CryType = AllCryType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取证件类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetCryTypeName(string value) => CryType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// 所有积分调整类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> AllPointAdjustType =
        [
            new TextValueVModel<int> { Text = "全部", Value = -1, IsDefault = true },
            new TextValueVModel<int> { Text = "扣减", Value = 0 },
            new TextValueVModel<int> { Text = "增加", Value = 1 },
            new TextValueVModel<int> { Text = "清零", Value = 2 },
        ];

        /// <summary>
        /// 积分调整类型
        /// </summary>
        public static readonly List<TextValueVModel<int>> PointAdjustType = AllPointAdjustType.FindAll(o => !o.IsDefault);

        /// <summary>
        /// 获取积分调整类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetPointAdjustTypeName(int value) => PointAdjustType.FirstOrDefault(o => o.Value == value)?.Text ?? string.Empty;

        /// <summary>
        /// Cache that maps a PayType sign string to an icon path. GetPayModeImageMap fills it the
        /// first time it finds the cache empty and reuses it afterwards. A ConcurrentDictionary is
        /// used because several threads may call GetPayModes at once. If two threads both see it
        /// empty, each performs the same TryAdd calls; a TryAdd on an existing key returns false
        /// and changes nothing, so the contents end up the same either way.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _dicPayModeImageMap = new();

        /// <summary>
        /// 获取收付费方式
        /// </summary>
        /// <param name="payModes"></param>
        /// <returns></returns>
        public static List<PayModeSimpleVModel> GetPayModes(List<PayModeVModel> payModes)
        {
            // The output follows the order of payModes, except that all online modes collapse into
            // one "Other" entry placed where the first online mode appeared. For example, the nos
            // [cash sign, JWallet sign, bank sign, ScanPay sign] produce [cash, Other, bank]. An
            // empty input gives an empty list.
            var data = new List<PayModeSimpleVModel>();
            // The signs of JWallet, WechatMini and ScanPay, built fresh on every call. Any input
            // whose no equals one of these strings is treated as online and is not listed under
            // its own name.
            var onlieNos = GetOnliePayNos();
            // Reading the map here fills the cache on first use, so the lookups below never run
            // against an empty dictionary.
            var dicImageMap = GetPayModeImageMap();
            // A null payModes list makes the foreach throw a NullReferenceException; callers must
            // pass at least an empty list.
            foreach (var p in payModes)
            {
                // Contains compares ordinal strings, so a no that differs only in letter case or
                // whitespace from an online sign is not collapsed and instead takes the else
                // branch as a custom mode.
                if (onlieNos.Contains(p.no))
                {
                    // The Exists check allows only one "Other" entry whatever the number of online
                    // modes. The check matches on No alone, so if an earlier non-online input
                    // already carried the Other sign, that entry is kept and no second one is
                    // added. Exists scans data on each pass, which costs O(n) per online mode.
                    if (!data.Exists(o => o.No == GetEnumSign(PayType.Other)))
                    {
                        // The merged entry takes its No and Name from the PayType.Other attributes
                        // and its icon from the map (the scan icon), not from any input mode. The
                        // online modes' own names are therefore not shown.
                        data.Add(new PayModeSimpleVModel
                        {
                            No = GetEnumSign(PayType.Other),
                            Name = GetEnumDescption(PayType.Other),
                            ImageUrl = dicImageMap.GetValueOrDefault(GetEnumSign(PayType.Other)),
                        });
                    }
                }
                else
                {
                    // Non-online modes keep their own no and name. The icon comes from the map
                    // only when no equals the Money, Bank or Other sign; any other value,
                    // including null, falls back to the custom icon. Inputs that repeat the same
                    // no are each added, so duplicates pass through unchanged.
                    data.Add(new PayModeSimpleVModel
                    {
                        No = p.no,
                        Name = p.name,
                        ImageUrl = dicImageMap.GetValueOrDefault(p.no) ?? "/images/icons/pay/method/custom.png",
                    });
                }
            }
            // A new list is returned on each call. Callers may modify it freely without affecting
            // the cache or later calls.
            return data;
        }

        /// <summary>
        /// 获取支付方式图片Map
        /// </summary>
        private static ConcurrentDictionary<string, string> GetPayModeImageMap()
        {
            // The cache is filled only while it is empty. After the first fill this check is false
            // and the three TryAdd calls are skipped.
            if (_dicPayModeImageMap.IsEmpty)
            {
                // The keys are the Sign strings from MarkAttribute, not enum names or numbers. A
                // pay-mode no picks up one of these icons in GetPayModes only when it equals one
                // of these three Sign values exactly. Adding an icon for another PayType means
                // adding another TryAdd here.
                _dicPayModeImageMap.TryAdd(GetEnumSign(PayType.Money), "/images/icons/pay/method/cash.png");
                _dicPayModeImageMap.TryAdd(GetEnumSign(PayType.Bank), "/images/icons/pay/method/bank_card.png");
                _dicPayModeImageMap.TryAdd(GetEnumSign(PayType.Other), "/images/icons/pay/method/scan.png");
            }
            // The shared cache instance is returned rather than a copy. GetPayModes only reads
            // from it through GetValueOrDefault.
            return _dicPayModeImageMap;
        }

        /// <summary>
        /// 获取线上支付方式
        /// </summary>
        /// <returns></returns>
        private static List<string> GetOnliePayNos() => [GetEnumSign(PayType.JWallet), GetEnumSign(PayType.WechatMini), GetEnumSign(PayType.ScanPay)];

        /// <summary>
        /// 获取支付备注说明
        /// </summary>
        /// <param name="busType"></param>
        /// <returns></returns>
        public static string GetPayBody(PayBusType busType)
        {
            // Each PayBusType value is mapped to a fixed description string. VipRecharge and
            // BatchRecharge share "会员充值". The discard arm returns "在线支付" for every other member
            // and for any int cast to PayBusType that has no named member, so this method never
            // throws and never returns null.
            return busType switch
            {
                PayBusType.Product => "商品购买",
                PayBusType.VipRecharge or PayBusType.BatchRecharge => "会员充值",
                PayBusType.PrepaidCardRecharge => "次卡购买",
                PayBusType.PlusOpen => "Plus会员购买",
                _ => "在线支付"
            };
        }

        /// <summary>
        /// 获取枚举Sign值
        /// </summary>
        /// <typeparam name="E"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumSign<E>(E value) where E : Enum => MarkAttribute.GetSign(value);

        /// <summary>
        /// 获取枚举Sign值
        /// </summary>
        /// <typeparam name="E"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumSign<E>(int value) where E : Enum => GetEnumSign((E)Enum.Parse(typeof(E), value.ToString()));

        /// <summary>
        /// 获取枚举描述
        /// </summary>
        /// <typeparam name="E"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescption<E>(E value) where E : Enum => MarkAttribute.GetDescription(value);

        /// <summary>
        /// 获取枚举描述
        /// </summary>
        /// <typeparam name="E"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescption<E>(int value) where E : Enum => GetEnumDescption((E)Enum.Parse(typeof(E), value.ToString()));

        /// <summary>
        /// 订单状态-已完成
        /// </summary>
        public static readonly List<OrderStaus> RENRIRAFinishedStatuses = [
            OrderStaus.Confirm,//已完成
            OrderStaus.Refund,//全部退款
            OrderStaus.Refusal,//已拒绝
            OrderStaus.Cancel,//已取消
            OrderStaus.Invalid,//已失效
        ];
    }
}
