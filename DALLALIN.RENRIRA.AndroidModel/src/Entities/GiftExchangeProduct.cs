namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 积分兑换的礼品
    /// </summary>
    public class GiftExchangeProduct
    {

        /// <summary>
        /// 礼品编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 兑换数量
        /// </summary>
        public int Quantity { get; set; }
    }
}
