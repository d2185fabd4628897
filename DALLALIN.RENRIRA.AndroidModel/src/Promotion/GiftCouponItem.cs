using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 赠送的优惠券（按Json名称读取couponName、quantity）
    /// </summary>
    public class GiftCouponItem
    {
        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券名称
        /// </summary>
        [JsonProperty("couponName")]
        public string CouponName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// 优惠方式：1金额，其它为折扣
        /// </summary>
        public int DiscountType { get; set; }

        /// <summary>
        /// 优惠值（折扣时80表示8折）
        /// </summary>
        public decimal DiscountValue { get; set; }
    }
}
