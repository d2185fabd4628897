namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品价格促销类型（促销单据的业务类型）
    /// </summary>
    public static class PollyPromotionType
    {
        /// <summary>
        /// 商品全场特价
        /// </summary>
        public const string p_t_s_fullquantity = "p_t_s_fullquantity";

        /// <summary>
        /// 商品直接特价
        /// </summary>
        public const string p_t_s_zjtj = "p_t_s_zjtj";

        /// <summary>
        /// 商品直接折扣
        /// </summary>
        public const string p_d_s_zjzk = "p_d_s_zjzk";

        /// <summary>
        /// 品牌直接折扣
        /// </summary>
        public const string b_d_s_zjzk = "b_d_s_zjzk";

        /// <summary>
        /// 分类直接折扣
        /// </summary>
        public const string c_d_s_zjzk = "c_d_s_zjzk";

        /// <summary>
        /// 所有商品直接折扣
        /// </summary>
        public const string a_d_s_zjzk = "a_d_s_zjzk";
    }
}
