/*
 * Copies a promotion gift's product, spec, name, serial number, price and quantity into a new
 * order item product entity.
 */
namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 赠品转订单商品
    /// </summary>
    public class OrderItemProductMapper
    {
        /// <summary>
        /// 促销赠品转成订单商品
        /// </summary>
        public OrderItemProductEntity Map(PromotionGiftProduct gift)
        {
            // Each call builds a new object; the gift's Amount and OrderItem are not copied.
            return new OrderItemProductEntity()
            {
                ProductId = gift.ProductId,
                SpecId = gift.SpecId,
                ProductName = gift.ProductName,
                SerialNo = gift.SerialNo,
                Price = gift.Price,
                Quantity = gift.Quantity
            };
        }
    }
}
