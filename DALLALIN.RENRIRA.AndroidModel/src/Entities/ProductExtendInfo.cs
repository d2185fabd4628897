namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品扩展信息（Product.ExtendInfo的Json）
    /// </summary>
    public class ProductExtendInfo
    {
        /// <summary>
        /// executiveStandard
        /// </summary>
        public string executiveStandard { get; set; }

        /// <summary>
        /// lining
        /// </summary>
        public string lining { get; set; }

        /// <summary>
        /// safetyStandard
        /// </summary>
        public string safetyStandard { get; set; }

        /// <summary>
        /// season
        /// </summary>
        public string season { get; set; }

        /// <summary>
        /// shellFabric
        /// </summary>
        public string shellFabric { get; set; }

        /// <summary>
        /// texture
        /// </summary>
        public string texture { get; set; }

        /// <summary>
        /// 年
        /// </summary>
        public string year { get; set; }
    }
}
