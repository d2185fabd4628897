/*
 * Holds one line of a price-label ticket: the product spec to label, its retail price and the
 * number of labels to print.
 */
namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 价签单明细
    /// </summary>
    public class ProductPriceLabelTicketDetailResponse
    {
        public string Id { get; set; }

        /// <summary>
        /// A long, like the Id of the price-label ticket class, so each line can be paired with its
        /// ticket.
        /// </summary>
        public long TicketId { get; set; }

        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号（按它找本地商品）
        /// </summary>
        public string SpecId { get; set; }

        public string ProductName { get; set; }

        public string SpecName { get; set; }

        public string BarCode { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 打印张数
        /// </summary>
        public int LabelNum { get; set; }
    }
}
