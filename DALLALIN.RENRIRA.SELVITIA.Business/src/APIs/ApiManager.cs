namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs;

/// <summary>
/// Operation names for the single API endpoint. Each value is sent as RequestData.name and is part
/// of the signed string, so it must match the server exactly. Renaming a constant is safe, but
/// changing its value breaks the call.
/// </summary>
public class ApiManager
{
    /// <summary>
    /// Operations available around login. Login runs before LoginUser is set, so its request goes
    /// out unsigned.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 员工登陆
        /// </summary>
        public const string Login = "worker.login";
        /// <summary>
        /// 修改员工密码
        /// </summary>
        public const string ChangePwd = "worker.newpwd";
        /// <summary>
        /// 上传文件
        /// </summary>
        public const string FileUpload = "file.upload";
        /// <summary>
        /// 获取最新版本
        /// </summary>
        public const string GetNewVersion = "get.new.version";
    }

    /// <summary>
    /// Product settings, which serve as base data.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// 获取商品设置（基础数据）
        /// </summary>
        public const string ProductSetting = "product.setting";
    }
    /// <summary>
    /// Lists of base data. Each "all." variant also returns disabled records. The plain variants
    /// are used for selection, and the "all." variants for showing records that reference disabled
    /// items.
    /// </summary>
    public class BaseData
    {
        /// <summary>
        /// 门店列表
        /// </summary>
        public const string StoreList = "store.list";
        /// <summary>
        /// 门店列表（全部包括禁用）
        /// </summary>
        public const string AllStoreList = "all.store.list";
        /// <summary>
        /// 仓库列表
        /// </summary>
        public const string WarehouseList = "warehouse.list";
        /// <summary>
        /// 仓库列表（全部包括禁用）
        /// </summary>
        public const string AllWarehouseList = "all.warehouse.list";
        /// <summary>
        /// 商品分类列表
        /// </summary>
        public const string CategoryList = "category.list";
        /// <summary>
        /// 商品分类列表（全部包括禁用）
        /// </summary>
        public const string AllCategoryList = "all.category.list";
        /// <summary>
        /// 商品品牌列表
        /// </summary>
        public const string BrandList = "brand.list";
        /// <summary>
        /// 商品品牌列表（全部包括禁用）
        /// </summary>
        public const string AllBrandList = "all.brand.list";
        /// <summary>
        /// 支付方式列表
        /// </summary>
        public const string PayModeList = "pay.mode.list";
        /// <summary>
        /// 基础参数列表
        /// </summary>
        public const string BaseParameterList = "base.parameter.list";
        /// <summary>
        /// 供应商列表
        /// </summary>
        public const string SupplierList = "supplier.list";
        /// <summary>
        /// 供应商列表（全部包括禁用）
        /// </summary>
        public const string AllSupplierList = "all.supplier.list";
        /// <summary>
        /// 营业员列表
        /// </summary>
        public const string WorkerList = "worker.list";
        /// <summary>
        /// 营业员列表（全部包括禁用）
        /// </summary>
        public const string AllWorkerList = "all.worker.list";
        /// <summary>
        /// 客户区域列表
        /// </summary>
        public const string CustomerAreaList = "customer.area.list";
        /// <summary>
        /// 客户等级列表
        /// </summary>
        public const string CustomerLevelList = "customer.level.list";
        /// <summary>
        /// 客户线路列表
        /// </summary>
        public const string CustomerRouteList = "customer.route.list";
        /// <summary>
        /// 会员类型列表
        /// </summary>
        public const string MemberTypeList = "member.type.list";
        /// <summary>
        /// 会员卡类型列表
        /// </summary>
        public const string MemberCardTypeList = "member.card.type.list";
        /// <summary>
        /// 会员标签列表
        /// </summary>
        public const string MemberTags = "member.tags";
        /// <summary>
        /// 会员等级列表
        /// </summary>
        public const string MemberLevelList = "member.level.list";

    }

    /// <summary>
    /// Online payment operations. A payment record is added first and its status updated
    /// afterwards. The unfinished-payment query exists so that records left pending can be found
    /// again.
    /// </summary>
    public class OnlinePay
    {
        #region 获取支付参数
        /// <summary>
        /// 根据会员获取支付参数（支付宝、微信支付）
        /// </summary>
        public const string GetPayParameterForMember = "get.pay.parameter.for.member";

        /// <summary>
        /// 获取在线支付参数（微信、支付宝）
        /// </summary>
        public const string GetPayParameter = "get.pay.parameter";
        #endregion

        /// <summary>
        /// 添加在线支付记录
        /// </summary>
        public const string AddOnlinePayRecord = "add.online.pay.record";

        /// <summary>
        /// 更新在线支付状态
        /// </summary>
        public const string UpdateOnlinePayStatus = "update.online.pay.status";

        /// <summary>
        /// 未完成的在线支付查询
        /// </summary>
        public const string QueryUnfinishedOnlinePay = "query.unfinished.online.pay";
    }

    /// <summary>
    /// Stock operations: inventory and transfer requests, stock counts, adjustment of count
    /// differences, and quick counts.
    /// </summary>
    public class Inventory
    {
        #region 盘点调拨申请
        /// <summary>
        /// 盘点调拨申请列表
        /// </summary>
        public const string InventoryApplyLists = "inventory.apply.lists";
        /// <summary>
        /// 盘点调拨新增申请
        /// </summary>
        public const string InventoryApplyAdd = "inventory.apply.add";
        /// <summary>
        /// 盘点调拨申请类型
        /// </summary>
        public const string InventoryApplyType = "inventory.apply.type";
        /// <summary>
        /// 获取盘点调拨申请
        /// </summary>
        public const string InventoryApply = "inventory.apply";
        /// <summary>
        /// 获取盘点调拨申请拓展
        /// </summary>
        public const string InventoryApplyExtend = "inventory.apply.extend";
        /// <summary>
        /// 删除库存申请
        /// </summary>
        public const string InventoryApplyDelete = "inventory.apply.delete";
        #endregion

        #region 库存盘点
        /// <summary>
        /// 库存盘点列表
        /// </summary>
        public const string InventoryCheckLists = "inventory.check.lists";
        /// <summary>
        /// 库存盘点商品列表
        /// </summary>
        public const string InventoryGoodsLists = "inventory.goods.lists";
        /// <summary>
        /// 获取批量盘点商品列表
        /// </summary>
        public const string GetBatchProductList = "get.batch.product.list";
        /// <summary>
        /// 库存盘点提交
        /// </summary>
        public const string InventoryCheckSubmit = "inventory.check.submit";
        /// <summary>
        /// 获取单个盘点详情
        /// </summary>
        public const string InventoryCheckDetail = "inventory.check.detail";
        /// <summary>
        /// 库存盘点删除
        /// </summary>
        public const string InventoryCheckDelete = "inventory.check.delete";
        #endregion

        #region 盘点差异调整
        /// <summary>
        /// 获取盘点差异明细（支持搜索）
        /// </summary>
        public const string InventoryVarianceDetail = "inventory.variance.detail";
        /// <summary>
        /// 获取盘点差异明细统计（盘点异常数量和盘点损溢金额）
        /// </summary>
        public const string InventoryVarianceTotal = "inventory.variance.total";
        /// <summary>
        /// 差异调整选中或不选分录
        /// </summary>
        public const string InventoryVarianceSelectOrNot = "inventory.variance.selectornot";
        /// <summary>
        /// 差异调整全选或全不选
        /// </summary>
        public const string InventoryVarianceSelectAllOrNot = "inventory.variance.selectallornot";
        /// <summary>
        /// 差异调整审核
        /// </summary>
        public const string InventoryVarianceAudit = "inventory.variance.audit";
        #endregion

        #region 快速盘点需求沟通v001
        /// <summary>
        /// 快速盘点列表
        /// </summary>
        public const string QuickInventoryLists = "quick.inventory.lists";
        /// <summary>
        /// 快速盘点商品查询
        /// </summary>
        public const string QuickInventoryProductQuery = "quick.inventory.product.query";
        /// <summary>
        /// 快速盘点
        /// </summary>
        public const string QuickInventorySubmit = "quick.inventory.submit";
        /// <summary>
        /// 快速盘点获取
        /// </summary>
        public const string QuickInventoryGet = "quick.inventory.get";
        /// <summary>
        /// 快速盘点审核
        /// </summary>
        public const string QuickInventoryAudit = "quick.inventory.audit";

        /// <summary>
        /// Deletes a quick stock count.
        /// </summary>
        public const string QuickInventoryDelete = "quick.inventory.delete";
        #endregion
    }

    /// <summary>
    /// Purchasing operations: suppliers, purchase orders, purchase receipts and purchase returns.
    /// The "reference" list variants return documents for citing from a later document.
    /// </summary>
    public class Purchase
    {
        #region 采购订单相关
        /// <summary>
        /// 查询供应商列表
        /// </summary>
        public const string QuerySupplierList = "query.supplier.list";
        /// <summary>
        /// 供应商获取完整信息
        /// </summary>
        public const string SupplierGet = "supplier.get";
        /// <summary>
        /// 获取供应商基础信息（不包含概要开关信息）
        /// </summary>
        public const string SupplierGetNoGeneralSwitch = "supplier.get.no.general.switch";
        /// <summary>
        /// 供应商提交
        /// </summary>
        public const string SupplierSubmit = "supplier.submit";

        /// <summary>
        /// 采购订单列表
        /// </summary>
        public const string PurchaseOrderList = "purchase.order.list";
        /// <summary>
        /// 采购订单列表（业务引用）
        /// </summary>
        public const string PurchaseOrderListReference = "purchase.order.list.reference";
        /// <summary>
        /// 采购订单提交
        /// </summary>
        public const string PurchaseOrderSubmit = "purchase.order.submit";
        /// <summary>
        /// 获取采购订单完整信息
        /// </summary>
        public const string PurchaseOrderFullGet = "purchase.order.full.get";
        /// <summary>
        /// 获取采购订单拓展
        /// </summary>
        public const string PurchaseOrderGetExtend = "purchase.order.get.extend";
        /// <summary>
        /// 获取采购订单分录拓展
        /// </summary>
        public const string PurchaseOrderGetDetailExtend = "purchase.order.get.detail.extend";
        /// <summary>
        /// 采购订单审核
        /// </summary>
        public const string PurchaseOrderAudit = "purchase.order.audit";
        /// <summary>
        /// 采购订单删除
        /// </summary>
        public const string PurchaseOrderDelete = "purchase.order.delete";
        /// <summary>
        /// 采购订单强制终止
        /// </summary>
        public const string PurchaseOrderStop = "purchase.order.stop";

        /// <summary>
        /// 获取采购设置
        /// </summary>
        public const string PurchaseSetting = "purchase.setting";
        /// <summary>
        /// 获取采购商品列表
        /// </summary>
        public const string PurchaseGoodsList = "purchase.goods.list";
        /// <summary>
        /// 获取订单小票打印规格类型ID
        /// </summary>
        public const string GetOrderTipSpecIds = "get.order.tip.spec.ids";
        #endregion

        #region 采购入库相关

        /// <summary>
        /// 采购入库单列表
        /// </summary>
        public const string PurchaseReceiptList = "purchase.receipt.list";
        /// <summary>
        /// 采购入库单列表（业务引用）
        /// </summary>
        public const string PurchaseReceiptListReference = "purchase.receipt.list.reference";
        /// <summary>
        /// 采购入库单提交
        /// </summary>
        public const string PurchaseReceiptSubmit = "purchase.receipt.submit";
        /// <summary>
        /// 获取采购入库单完整信息
        /// </summary>
        public const string PurchaseReceiptFullGet = "purchase.receipt.full.get";
        /// <summary>
        /// 获取采购入库单拓展
        /// </summary>
        public const string PurchaseReceiptGetExtend = "purchase.receipt.get.extend";
        /// <summary>
        /// 获取采购入库单分录拓展
        /// </summary>
        public const string PurchaseReceiptGetDetailExtend = "purchase.receipt.get.detail.extend";
        /// <summary>
        /// 采购入库单审核
        /// </summary>
        public const string PurchaseReceiptAudit = "purchase.receipt.audit";
        /// <summary>
        /// 采购入库单删除
        /// </summary>
        public const string PurchaseReceiptDelete = "purchase.receipt.delete";
        #endregion

        #region 采购退货相关
        /// <summary>
        /// 采购退货单列表
        /// </summary>
        public const string PurchaseReturnList = "purchase.return.list";
        /// <summary>
        /// 采购退货单提交
        /// </summary>
        public const string PurchaseReturnSubmit = "purchase.return.submit";
        /// <summary>
        /// 获取采购退货单完整信息
        /// </summary>
        public const string PurchaseReturnFullGet = "purchase.return.full.get";
        /// <summary>
        /// 采购退货单审核
        /// </summary>
        public const string PurchaseReturnAudit = "purchase.return.audit";
        /// <summary>
        /// 采购退货单删除
        /// </summary>
        public const string PurchaseReturnDelete = "purchase.return.delete";
        #endregion 采购退货相关
    }

    /// <summary>
    /// Wholesale operations: customers, orders, sales and returns. The "reference" list variants
    /// return documents for citing from a later document.
    /// </summary>
    public class Wholesale
    {
        #region 批发客户相关

        /// <summary>
        /// 企业客户列表
        /// </summary>
        public const string WholesaleCustomerList = "wholesale.customer.list";
        /// <summary>
        /// 企业客户详情
        /// </summary>
        public const string WholesaleCustomerDetail = "wholesale.customer.detail";
        /// <summary>
        /// 获取批发业务员
        /// </summary>
        public const string SalesmanForWholesale = "salesman.for.wholesale";
        /// <summary>
        /// 获取批发配送商
        /// </summary>
        public const string DeliverForWholesale = "deliver.for.wholesale";
        /// <summary>
        /// 企业客户提交
        /// </summary>
        public const string WholesaleCustomerSubmit = "wholesale.customer.submit";
        #endregion

        #region 批发订单相关

        /// <summary>
        /// 获取批发设置
        /// </summary>
        public const string WholesaleSetting = "wholesale.setting";
        /// <summary>
        /// 获取批发商品列表
        /// </summary>
        public const string WholesaleProductList = "wholesale.product.list";
        /// <summary>
        /// 批发订单列表
        /// </summary>
        public const string WholesaleOrderList = "wholesale.order.list";
        /// <summary>
        /// 获取批发订单完整信息
        /// </summary>
        public const string WholesaleOrderFullGet = "wholesale.order.full.get";
        /// <summary>
        /// 批发订单提交
        /// </summary>
        public const string WholesaleOrderSubmit = "wholesale.order.submit";
        /// <summary>
        /// 批发订单审核
        /// </summary>
        public const string WholesaleOrderAudit = "wholesale.order.audit";
        /// <summary>
        /// 批发订单删除
        /// </summary>
        public const string WholesaleOrderDelete = "wholesale.order.delete";
        /// <summary>
        /// 批发订单强制终止
        /// </summary>
        public const string WholesaleOrderStop = "wholesale.order.stop";
        /// <summary>
        /// 批发订单列表（业务引用）
        /// </summary>
        public const string WholesaleOrderListReference = "wholesale.order.list.reference";
        #endregion

        #region 批发销售相关

        /// <summary>
        /// 批发销售单列表
        /// </summary>
        public const string WholesaleSellList = "wholesale.sell.list";
        /// <summary>
        /// 批发销售单列表（业务引用）
        /// </summary>
        public const string WholesaleSellListReference = "wholesale.sell.list.reference";
        /// <summary>
        /// 获取批发销售单完整信息
        /// </summary>
        public const string WholesaleSellFullGet = "wholesale.sell.full.get";
        /// <summary>
        /// 批发销售单提交
        /// </summary>
        public const string WholesaleSellSubmit = "wholesale.sell.submit";
        /// <summary>
        /// 批发销售单审核
        /// </summary>
        public const string WholesaleSellAudit = "wholesale.sell.audit";
        /// <summary>
        /// 批发销售单删除
        /// </summary>
        public const string WholesaleSellDelete = "wholesale.sell.delete";

        /// <summary>
        /// 批发退货单列表
        /// </summary>
        public const string WholesaleReturnList = "wholesale.return.list";
        /// <summary>
        /// 获取批发退货单完整信息
        /// </summary>
        public const string WholesaleReturnFullGet = "wholesale.return.full.get";
        /// <summary>
        /// 批发退货单提交
        /// </summary>
        public const string WholesaleReturnSubmit = "wholesale.return.submit";
        /// <summary>
        /// 批发退货单审核
        /// </summary>
        public const string WholesaleReturnAudit = "wholesale.return.audit";
        /// <summary>
        /// 批发退货单删除
        /// </summary>
        public const string WholesaleReturnDelete = "wholesale.return.delete";
        #endregion
    }

    /// <summary>
    /// Membership operations: lookup, opening members and cards, card management, points, passwords
    /// and recharge.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// 获取会员设置
        /// </summary>
        public const string MemberSetting = "member.setting";
        /// <summary>
        /// 会员查询
        /// </summary>
        public const string MemberQuery = "member.query";
        /// <summary>
        /// 新会员开卡
        /// </summary>
        public const string MemberOpen = "member.open";
        /// <summary>
        /// 开卡
        /// </summary>
        public const string MemberOpenNewCard = "member.open.newcard";
        /// <summary>
        /// 会员更新
        /// </summary>
        public const string MemberUpdate = "member.update";
        /// <summary>
        /// 通过手机号获取会员信息（用于新增会员时验证手机号）
        /// </summary>
        public const string FullMemberGetByMobile = "full.member.get.by.mobile";
        /// <summary>
        /// 根据会员id获取完整会员信息
        /// </summary>
        public const string FullMemberGetByMemberId = "full.member.get.by.member.id";
        /// <summary>
        /// 根据会员编码返回对应的会员卡列表
        /// </summary>
        public const string CardListByMemberId = "card.list.by.member.id";
        /// <summary>
        /// 会员卡管理状态修改（停用/启用/挂失/解挂 一体化操作）
        /// </summary>
        public const string MemberCardManage = "member.card.manage";
        /// <summary>
        /// 获取会员卡退卡信息
        /// </summary>
        public const string MemberCardRefundInfoGet = "member.card.refund.info.get";
        /// <summary>
        /// 会员卡退卡
        /// </summary>
        public const string MemberCardRefund = "member.card.refund";
        /// <summary>
        /// 会员卡换卡处理
        /// </summary>
        public const string MemberCardExchange = "member.card.exchange";
        /// <summary>
        /// 会员卡积分调整
        /// </summary>
        public const string MemberPointAdjust = "member.point.adjust";
        /// <summary>
        /// 会员密码修改
        /// </summary>
        public const string MemberUpdatePassword = "member.update.password";
        /// <summary>
        /// 会员卡充值规则查询
        /// </summary>
        public const string MemberCardRechargeSchemeQuery = "member.card.recharge.scheme.query";
        /// <summary>
        /// 会员卡充值
        /// </summary>
        public const string MemberCardRecharge = "member.card.recharge";
    }
}
