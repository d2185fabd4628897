namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销（优惠）类型
    /// </summary>
    public enum PromotionType
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE = 0,

        /// <summary>
        /// 单品促销
        /// </summary>
        Single = 1,

        /// <summary>
        /// 特价促销
        /// </summary>
        Special = 2,

        /// <summary>
        /// 商品特价
        /// </summary>
        ProductSpecialPrice = 3,

        /// <summary>
        /// 满减
        /// </summary>
        FullReduction = 4,

        /// <summary>
        /// 商品满减
        /// </summary>
        FullReductionProduct = 5,

        /// <summary>
        /// 整单折扣
        /// </summary>
        OrderDiscount = 6,

        /// <summary>
        /// 整单优惠
        /// </summary>
        OrderPreferential = 7,

        /// <summary>
        /// 手工折扣
        /// </summary>
        ManualDiscount = 8,

        /// <summary>
        /// 商品折扣
        /// </summary>
        ProductDiscount = 9,

        /// <summary>
        /// 优惠券
        /// </summary>
        Coupon = 10,

        /// <summary>
        /// 禁止二次折扣
        /// </summary>
        ForbiddenSecondDiscount = 11,

        /// <summary>
        /// 整单促销
        /// </summary>
        PromotionOrder = 12,

        /// <summary>
        /// 改价
        /// </summary>
        PromotionModel = 13,

        /// <summary>
        /// 折让
        /// </summary>
        PromotionTrans = 14,

        /// <summary>
        /// 赠送
        /// </summary>
        Gifts = 15,

        /// <summary>
        /// 特价销售
        /// </summary>
        SaleT = 16,

        /// <summary>
        /// 议价销售
        /// </summary>
        SaleW = 17,

        /// <summary>
        /// 会员价
        /// </summary>
        CustomerSale = 18,

        /// <summary>
        /// 会员自定义折扣
        /// </summary>
        CUSTOMER_ZDY_ZK = 19,

        /// <summary>
        /// 会员折上折
        /// </summary>
        CustomerZdy = 20,

        /// <summary>
        /// 议价商品
        /// </summary>
        BargainCommodity = 21,

        /// <summary>
        /// 单品抹零
        /// </summary>
        DetailWipe = 22,

        /// <summary>
        /// 等级优惠
        /// </summary>
        LevelSale = 23,

        /// <summary>
        /// 付费会员
        /// </summary>
        PLUSMEMBER = 24,

        /// <summary>
        /// 线上促销
        /// </summary>
        OnlinePromotion = 25,

        /// <summary>
        /// 线上订单优惠
        /// </summary>
        ONLINE_ORDER = 26,

        /// <summary>
        /// 买赠促销
        /// </summary>
        AbGiftPromotionPro = 27,

        /// <summary>
        /// 自动促销
        /// </summary>
        AutoPromotion = 28,

        /// <summary>
        /// 循环买N件
        /// </summary>
        BuyNProductsLoop = 29,

        /// <summary>
        /// 整单返利
        /// </summary>
        RebelInTotal = 30,

        /// <summary>
        /// 支付优惠
        /// </summary>
        PAY = 31,

        /// <summary>
        /// 商品积分
        /// </summary>
        PRODUCT_POINT = 32,

        /// <summary>
        /// 特价
        /// </summary>
        特价 = 33,

        /// <summary>
        /// 折扣
        /// </summary>
        折扣 = 34,

        /// <summary>
        /// 折让
        /// </summary>
        折让 = 35,

        /// <summary>
        /// 赠送
        /// </summary>
        赠送 = 36,

        /// <summary>
        /// 搭配
        /// </summary>
        搭配 = 37,

        /// <summary>
        /// 组合
        /// </summary>
        组合 = 38,

        /// <summary>
        /// 满减
        /// </summary>
        满减 = 39,
    }
}
