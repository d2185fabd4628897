using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 订单明细（pos_order_item）
    /// </summary>
    [Table("pos_order_item")]
    public class OrderItem : BaseEntity
    {
        private string _displayName;
        private string _showProductSpec;

        public OrderItem()
        {
        }

        /// <summary>
        /// 按销售设置 pos_show_product_spec 生成显示名称
        /// </summary>
        /// <param name="showProductSpec">"0" 时单规格商品不显示规格</param>
        public OrderItem(string showProductSpec)
        {
            _showProductSpec = showProductSpec;
        }

        /// <summary>
        /// 显示名称（未设置时为 商品名称(规格名称)，单规格且设置不显示规格时为商品名称）
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_displayName != null) return _displayName;
                if (string.IsNullOrEmpty(SpecName)) return ProductName;
                if (_showProductSpec == "0" && ProductExt?.SpecList != null && ProductExt.SpecList.Count == 1) return ProductName;
                return $"{ProductName}({SpecName})";
            }
            set { _displayName = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 条编码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 口味
        /// </summary>
        public int Flavor { get; set; }

        /// <summary>
        /// 口味金额
        /// </summary>
        public decimal FlavorAmount { get; set; }

        /// <summary>
        /// 口味优惠金额
        /// </summary>
        public decimal FlavorDiscountAmount { get; set; }

        /// <summary>
        /// 口味名称
        /// </summary>
        public string FlavorNames { get; set; }

        /// <summary>
        /// 口味应收金额
        /// </summary>
        public decimal FlavorReceivableAmount { get; set; }

        /// <summary>
        /// 前台议价
        /// </summary>
        public int ForeBargain { get; set; }

        /// <summary>
        /// 前台优惠
        /// </summary>
        public int ForeDiscount { get; set; }

        /// <summary>
        /// 赠品数量
        /// </summary>
        public decimal GiftQuantity { get; set; }

        /// <summary>
        /// 赠品原因
        /// </summary>
        public string GiftReason { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 是否付费会员价格
        /// </summary>
        public int IsPlusPrice { get; set; }

        /// <summary>
        /// 加入类型
        /// </summary>
        public OrderItemJoinType JoinType { get; set; }

        /// <summary>
        /// 标签口味名称
        /// </summary>
        public string LabelFlavorNames { get; set; }

        /// <summary>
        /// 标签数量
        /// </summary>
        public decimal LabelQty { get; set; }

        /// <summary>
        /// 最低价格
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 收银机编码
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 商品18是否秤价格
        /// </summary>
        public bool Product18IsSteelyardPrice { get; set; }

        /// <summary>
        /// 商品扩展
        /// </summary>
        [Ignore]
        public ProductExt ProductExt { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 商品单位名称
        /// </summary>
        public string ProductUnitName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 退款数量
        /// </summary>
        public decimal RefundQuantity { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 销售编码
        /// </summary>
        public string SalesCode { get; set; }

        /// <summary>
        /// 方案
        /// </summary>
        public string Scheme { get; set; }

        /// <summary>
        /// 简名称
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 套装本次价格
        /// </summary>
        public decimal SuitAddPrice { get; set; }

        /// <summary>
        /// 套装金额
        /// </summary>
        public decimal SuitAmount { get; set; }

        /// <summary>
        /// 套装编号
        /// </summary>
        public string SuitId { get; set; }

        /// <summary>
        /// 套装数量
        /// </summary>
        public decimal SuitQuantity { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 合计优惠金额
        /// </summary>
        public decimal TotalDiscountAmount { get; set; }

        /// <summary>
        /// 合计应收金额
        /// </summary>
        [Column("totalReceivableAmount")]
        public decimal TotalReceivableAmonut { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 下划线
        /// </summary>
        public int Underline { get; set; }

        /// <summary>
        /// 称重标识
        /// </summary>
        public int WeightFlag { get; set; }

        /// <summary>
        /// 称重方式
        /// </summary>
        public int WeightWay { get; set; }

        /// <summary>
        /// 参与的促销
        /// </summary>
        [Ignore]
        public List<PromotionItem> AttendPromotions { get; set; }

        /// <summary>
        /// 议价原因
        /// </summary>
        public string BargainReason { get; set; }

        /// <summary>
        /// 收银动作
        /// </summary>
        public CashierAction CashierAction { get; set; }

        /// <summary>
        /// ChuDa标签数量
        /// </summary>
        public decimal ChuDaLabelQty { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 优惠价格
        /// </summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
        public decimal DiscountRate { get; set; }

        /// <summary>
        /// 口味
        /// </summary>
        [Ignore]
        public List<FlavorItem> Flavors { get; set; }

        /// <summary>
        /// 明细支付列表
        /// </summary>
        [Ignore]
        public List<OrderItemPay> ItemPayList { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public int ProductType { get; set; }

        /// <summary>
        /// 促销
        /// </summary>
        [Ignore]
        public List<PromotionItem> Promotions { get; set; }

        /// <summary>
        /// 行类型
        /// </summary>
        public OrderRowType RowType { get; set; }

        /// <summary>
        /// 子编码
        /// </summary>
        public string SubNo { get; set; }

        /// <summary>
        /// 会员价格
        /// </summary>
        public decimal VipPrice { get; set; }

        /// <summary>
        /// 会员价格2
        /// </summary>
        public decimal VipPrice2 { get; set; }

        /// <summary>
        /// 会员价格3
        /// </summary>
        public decimal VipPrice3 { get; set; }

        /// <summary>
        /// 会员价格4
        /// </summary>
        public decimal VipPrice4 { get; set; }

        /// <summary>
        /// 本次积分
        /// </summary>
        public decimal AddPoint { get; set; }

        /// <summary>
        /// 批发编码
        /// </summary>
        public string BatchNo { get; set; }

        /// <summary>
        /// 批发价格
        /// </summary>
        public decimal BatchPrice { get; set; }

        /// <summary>
        /// 批发库存标识
        /// </summary>
        public int BatchStockFlag { get; set; }

        /// <summary>
        /// 品牌编号
        /// </summary>
        public string BrandId { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 分类编码
        /// </summary>
        public string CategoryNo { get; set; }

        /// <summary>
        /// 券金额
        /// </summary>
        public decimal CouponAmount { get; set; }

        /// <summary>
        /// 前台赠品
        /// </summary>
        public int ForeGift { get; set; }

        /// <summary>
        /// 赠品金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 明细来源
        /// </summary>
        public string ItemSource { get; set; }

        /// <summary>
        /// 标签金额
        /// </summary>
        public decimal LabelAmount { get; set; }

        /// <summary>
        /// 标签打印标识
        /// </summary>
        public int LabelPrintFlag { get; set; }

        /// <summary>
        /// 联营比例
        /// </summary>
        public decimal LyRate { get; set; }

        /// <summary>
        /// 经营类型
        /// </summary>
        public string ManagerType { get; set; }

        /// <summary>
        /// 原明细编号
        /// </summary>
        public string OrgItemId { get; set; }

        /// <summary>
        /// 其它价格
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 积分标识
        /// </summary>
        public int PointFlag { get; set; }

        /// <summary>
        /// 积分值
        /// </summary>
        public decimal PointValue { get; set; }

        /// <summary>
        /// 配送价格
        /// </summary>
        public decimal PostPrice { get; set; }

        /// <summary>
        /// 商品单位编号
        /// </summary>
        public string ProductUnitId { get; set; }

        /// <summary>
        /// 促销标识
        /// </summary>
        public int PromotionFlag { get; set; }

        /// <summary>
        /// 促销信息
        /// </summary>
        public string PromotionInfo { get; set; }

        /// <summary>
        /// 采购规格
        /// </summary>
        public string PurchaseSpec { get; set; }

        /// <summary>
        /// 采购税
        /// </summary>
        public decimal PurchaseTax { get; set; }

        /// <summary>
        /// 进货价格
        /// </summary>
        public decimal PurPrice { get; set; }

        /// <summary>
        /// 实际支付金额
        /// </summary>
        public decimal RealPayAmount { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// 退款积分
        /// </summary>
        public decimal RefundPoint { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 销售日期
        /// </summary>
        public string SaleDate { get; set; }

        /// <summary>
        /// 销售名称
        /// </summary>
        public string SalesName { get; set; }

        /// <summary>
        /// 销售税
        /// </summary>
        public decimal SaleTax { get; set; }

        /// <summary>
        /// 分摊券最低消费
        /// </summary>
        public decimal ShareCouponLeastCost { get; set; }

        /// <summary>
        /// 分摊会员编号
        /// </summary>
        public string ShareMemberId { get; set; }

        /// <summary>
        /// 库存标识
        /// </summary>
        public int StockFlag { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 合计优惠比例
        /// </summary>
        public decimal TotalDiscountRate { get; set; }

        /// <summary>
        /// 合计应收去掉券金额
        /// </summary>
        public decimal TotalReceivableRemoveCouponAmount { get; set; }

        /// <summary>
        /// 合计应收去掉券最低消费
        /// </summary>
        public decimal TotalReceivableRemoveCouponLeastCost { get; set; }

        /// <summary>
        /// 会员价格5
        /// </summary>
        public decimal VipPrice5 { get; set; }

        /// <summary>
        /// 附加
        /// </summary>
        [Ignore]
        public List<PromotionGiftProduct> Attach { get; set; }

        /// <summary>
        /// 附加促销
        /// </summary>
        public string AttachPromotion { get; set; }

        /// <summary>
        /// 积分优惠
        /// </summary>
        public decimal IntegralDiscount { get; set; }

        /// <summary>
        /// 原小计
        /// </summary>
        public decimal OriginSubtotal { get; set; }

        /// <summary>
        /// 原单位价格
        /// </summary>
        public decimal OriginUnitPrice { get; set; }

        /// <summary>
        /// 价格类型
        /// </summary>
        public int PriceType { get; set; }

        /// <summary>
        /// 促销优惠
        /// </summary>
        public decimal PromotionDiscount { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 促销收入标识
        /// </summary>
        public int PromotionIncomeFlag { get; set; }

        /// <summary>
        /// 促销方案
        /// </summary>
        public string PromotionPlan { get; set; }

        /// <summary>
        /// 小计
        /// </summary>
        public decimal Subtotal { get; set; }

        /// <summary>
        /// 单位价格
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// 结账口味名称
        /// </summary>
        public string CheckoutFlavorNames { get; set; }

        /// <summary>
        /// 明细编号
        /// </summary>
        [Ignore]
        public string ItemId => Id;
    }
}
