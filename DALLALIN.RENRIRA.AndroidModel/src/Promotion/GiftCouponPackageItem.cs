namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 赠送的券包
    /// </summary>
    public class GiftCouponPackageItem
    {
        /// <summary>
        /// 券包名称
        /// </summary>
        public string PackageName { get; set; }

        /// <summary>
        /// 券包内的优惠券
        /// </summary>
        public List<GiftCouponItem> Details { get; set; }
    }
}
