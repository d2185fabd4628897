namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 满赠的赠品明细
    /// </summary>
    public class OrderGiftItem
    {
    

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmount { get; set; }

        /// <summary>
        /// 赠送价格
        /// </summary>
        public decimal GiftPrice { get; set; }

        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal GiftQuantity { get; set; }

        /// <summary>
        /// 赠品的订单明细
        /// </summary>
        public DataModels.OrderItem OrderItem { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 促销赠品作为赠品明细
        /// </summary>
        public static implicit operator OrderGiftItem(PromotionGiftProduct gift)
        {
            return new OrderGiftItem()
            {
                Enabled = true,
                GiftAmount = gift.Amount,
                GiftPrice = gift.Price,
                GiftQuantity = gift.Quantity,
                OrderItem = gift.OrderItem
            };
        }
    }
}
