using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 可销售商品（商品+规格+门店商品，查询结果）
    /// </summary>
    public class ProductExt : Product
    {
        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 规格编码
        /// </summary>
        public string SpecCode { get; set; }

        /// <summary>
        /// 默认规格：1是
        /// </summary>
        public int IsDefault { get; set; }

        /// <summary>
        /// 采购规格
        /// </summary>
        public string PurchaseSpec { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 分类编码
        /// </summary>
        public string CategoryNo { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 供应商编码
        /// </summary>
        public string SupplierNo { get; set; }

        /// <summary>
        /// 经营方式
        /// </summary>
        public string ManagerType { get; set; }

        /// <summary>
        /// 库存管理
        /// </summary>
        public int StockFlag { get; set; }

        /// <summary>
        /// 前台可打折：1是
        /// </summary>
        public int ForeDiscount { get; set; }

        /// <summary>
        /// 前台可赠送：1是
        /// </summary>
        public int ForeGift { get; set; }

        /// <summary>
        /// 前台可议价：1是
        /// </summary>
        public int ForeBargain { get; set; }

        /// <summary>
        /// 分店价
        /// </summary>
        public decimal BranchPrice { get; set; }

        /// <summary>
        /// 积分：1是
        /// </summary>
        public int PointFlag { get; set; }

        /// <summary>
        /// 商城商品
        /// </summary>
        public int MallFlag { get; set; }

        /// <summary>
        /// 批发价
        /// </summary>
        public decimal BatchPrice { get; set; }

        /// <summary>
        /// 批发价2
        /// </summary>
        public decimal BatchPrice2 { get; set; }

        /// <summary>
        /// 批发价3
        /// </summary>
        public decimal BatchPrice3 { get; set; }

        /// <summary>
        /// 批发价4
        /// </summary>
        public decimal BatchPrice4 { get; set; }

        /// <summary>
        /// 批发价5
        /// </summary>
        public decimal BatchPrice5 { get; set; }

        /// <summary>
        /// 批发价6
        /// </summary>
        public decimal BatchPrice6 { get; set; }

        /// <summary>
        /// 批发价7
        /// </summary>
        public decimal BatchPrice7 { get; set; }

        /// <summary>
        /// 批发价8
        /// </summary>
        public decimal BatchPrice8 { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 其它价
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public decimal PostPrice { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public decimal PurPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal VipPrice { get; set; }

        /// <summary>
        /// 会员价2
        /// </summary>
        public decimal VipPrice2 { get; set; }

        /// <summary>
        /// 会员价3
        /// </summary>
        public decimal VipPrice3 { get; set; }

        /// <summary>
        /// 会员价4
        /// </summary>
        public decimal VipPrice4 { get; set; }

        /// <summary>
        /// 会员价5
        /// </summary>
        public decimal VipPrice5 { get; set; }

        /// <summary>
        /// 特价（缓存时为零售价，促销后为促销价）
        /// </summary>
        public decimal SpecialPrice { get; set; }

        /// <summary>
        /// 特价有效期说明
        /// </summary>
        public string SpecialPriceLimitDateDesc { get; set; }

        /// <summary>
        /// 当前有促销
        /// </summary>
        public bool PromotionNow { get; set; }

        /// <summary>
        /// 参与的促销
        /// </summary>
        [Ignore]
        public List<ProductPromotion> PromotionList { get; set; }

        /// <summary>
        /// 付费会员商品
        /// </summary>
        public bool PlusFlag { get; set; }

        /// <summary>
        /// 付费会员价
        /// </summary>
        public decimal PlusPrice { get; set; }

        /// <summary>
        /// 付费会员价开始日期
        /// </summary>
        public string ValidStartDate { get; set; }

        /// <summary>
        /// 付费会员价结束日期
        /// </summary>
        public string ValidendDate { get; set; }

        /// <summary>
        /// 组合商品的明细商品
        /// </summary>
        [Ignore]
        public List<ProductExt> BindingList { get; set; }

        /// <summary>
        /// 商品的规格
        /// </summary>
        [Ignore]
        public List<ProductSpec> SpecList { get; set; }

        /// <summary>
        /// 组合明细数量
        /// </summary>
        public int SlaveNum { get; set; }

        /// <summary>
        /// 袋子类商品：1是
        /// </summary>
        public int isBag { get; set; }

        /// <summary>
        /// 扩展信息
        /// </summary>
        [Ignore]
        public ProductExtendInfo ExtendInfoData { get; set; }

        /// <summary>
        /// 价签单编号（从价签单导入的商品，打印后按它回写打印次数）
        /// </summary>
        public string ProductPriceLabelTicket { get; set; }
    }
}
