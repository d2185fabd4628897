namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载新商品的应答（商品及规格、门店商品、条码、关系）
    /// </summary>
    public class DownloadNewProductResponse
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public List<ProductCode> ProductCodes { get; set; }

        /// <summary>
        /// 商品关系
        /// </summary>
        public List<ProductContact> ProductContacts { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        public List<Product> Products { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public List<ProductSpec> ProductSpecs { get; set; }

        /// <summary>
        /// 门店商品
        /// </summary>
        public List<StoreProduct> StoreProducts { get; set; }
    }
}
