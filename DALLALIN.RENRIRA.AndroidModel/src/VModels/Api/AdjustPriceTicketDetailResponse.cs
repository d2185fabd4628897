/*
 * Holds one line of a price-adjustment ticket as returned by the API. It names the product spec
 * being repriced and carries the old and new retail prices and the old and new member prices side
 * by side, so either price change can be read from the one record.
 */
namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 调价单明细
    /// </summary>
    public class AdjustPriceTicketDetailResponse
    {
        public string Id { get; set; }

        public string TicketId { get; set; }

        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号（按它找本地商品）
        /// </summary>
        public string SpecId { get; set; }

        public string ProductName { get; set; }

        public string SpecName { get; set; }

        public string BarCode { get; set; }

        /// <summary>
        /// 原零售价
        /// </summary>
        public decimal OldSalePrice { get; set; }

        /// <summary>
        /// 新零售价
        /// </summary>
        public decimal NewSalePrice { get; set; }

        /// <summary>
        /// 原会员价
        /// </summary>
        public decimal OldVipPrice { get; set; }

        /// <summary>
        /// 新会员价
        /// </summary>
        public decimal NewVipPrice { get; set; }
    }
}
