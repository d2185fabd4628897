/*
 * Carries one order line's product data (product and spec ids, name, serial number, price,
 * quantity) and turns it into a new order item through the static factory below.
 */
namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 明细商品
    /// </summary>
    public class OrderItemProductEntity
    {
    

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 生成订单明细
        /// </summary>
        public static DataModels.OrderItem CreateEntity(OrderItemProductEntity product)
        {
            // Gets its Id from SnowFlakeUtil.GetIdStr at each call, sets both SalePrice and Price
            // to the given Price, and does not copy SerialNo; a null product throws
            // NullReferenceException.
            return new DataModels.OrderItem()
            {
                Id = SnowFlakeUtil.GetIdStr(),
                ProductId = product.ProductId,
                SpecId = product.SpecId,
                ProductName = product.ProductName,
                SalePrice = product.Price,
                Price = product.Price,
                Quantity = product.Quantity
            };
        }
    }
}
