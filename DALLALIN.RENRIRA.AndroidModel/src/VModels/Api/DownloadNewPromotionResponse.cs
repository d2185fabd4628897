namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销的应答（促销单据及其规则）
    /// </summary>
    public class DownloadNewPromotionResponse
    {
        /// <summary>
        /// 赠品商品列表
        /// </summary>
        public List<PromotionGiftProduct> GiftProductList { get; set; }

        /// <summary>
        /// 商品黑名单列表
        /// </summary>
        public List<PromotionProductBlack> ProductBlackList { get; set; }

        /// <summary>
        /// 商品品牌
        /// </summary>
        public List<PromotionBrand> ProductBrand { get; set; }

        /// <summary>
        /// 商品分类
        /// </summary>
        public List<PromotionCategory> ProductCategory { get; set; }

        /// <summary>
        /// 促销列表
        /// </summary>
        public List<PromotionTicket> PromotionList { get; set; }

        /// <summary>
        /// 规则列表
        /// </summary>
        public List<PromotionMixRule> RuleList { get; set; }

        /// <summary>
        /// 商品列表
        /// </summary>
        public List<PromotionProduct> ProductList { get; set; }
    }
}
