/*
 * Holds one line of a purchase receipt: the product spec received, the quantity received and its
 * purchase price.
 */
namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 采购收货单明细
    /// </summary>
    public class PurchaseReceiptTicketDetailResponse
    {
        public string Id { get; set; }

        /// <summary>
        /// A string, like the Id of the purchase receipt class, so each line can be paired with its
        /// receipt.
        /// </summary>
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
        /// 收货数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public decimal PurPrice { get; set; }
    }
}
