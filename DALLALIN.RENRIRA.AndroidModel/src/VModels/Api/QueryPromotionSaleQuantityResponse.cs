namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 促销已售数量
    /// </summary>
    public class QueryPromotionSaleQuantityResponse
    {
        /// <summary>
        /// 天数量
        /// </summary>
        public decimal DayQuantity { get; set; }

        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalQuantity { get; set; }
    }
}
