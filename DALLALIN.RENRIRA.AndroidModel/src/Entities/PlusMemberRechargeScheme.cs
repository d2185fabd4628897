namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 付费会员充值方案
    /// </summary>
    public class PlusMemberRechargeScheme
    {
        /// <summary>
        /// 明细名称
        /// </summary>
        public string DetailName { get; set; }

        /// <summary>
        /// 有效天
        /// </summary>
        public int EffectiveDay { get; set; }

        /// <summary>
        /// 是否券
        /// </summary>
        public int IsCoupon { get; set; }

        /// <summary>
        /// 是否券固定
        /// </summary>
        public int IsCouponFixed { get; set; }

        /// <summary>
        /// 是否券包装
        /// </summary>
        public int IsCouponPackage { get; set; }

        /// <summary>
        /// 是否券包装固定
        /// </summary>
        public int IsCouponPackageFixed { get; set; }

        /// <summary>
        /// 赠品券
        /// </summary>
        public List<GiftCouponItem> GiftCoupon { get; set; }

        /// <summary>
        /// 赠品券固定
        /// </summary>
        public List<GiftCouponItem> GiftCouponFixed { get; set; }

        /// <summary>
        /// 赠品券包装
        /// </summary>
        public List<GiftCouponPackageItem> GiftCouponPackage { get; set; }

        /// <summary>
        /// 赠品券包装固定
        /// </summary>
        public List<GiftCouponPackageItem> GiftCouponPackageFixed { get; set; }

        /// <summary>
        /// 付费会员方案
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 方案明细
        /// </summary>
        public string DetailId { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal AddPoint { get; set; }
    }
}
