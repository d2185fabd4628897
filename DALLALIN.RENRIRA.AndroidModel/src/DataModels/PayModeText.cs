namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 支付方式显示文字
    /// </summary>
    public static class PayModeText
    {
        /// <summary>
        /// 支付宝
        /// </summary>
        public const string ZFB = "支付宝";

        /// <summary>
        /// 微信
        /// </summary>
        public const string WX = "微信";

        /// <summary>
        /// 会员卡
        /// </summary>
        public const string HYK = "会员卡";

        /// <summary>
        /// 现金
        /// </summary>
        public const string XJZF = "现金";

        /// <summary>
        /// 数字人民币
        /// </summary>
        public const string ELECASH = "数字人民币";

        /// <summary>
        /// 会员零钱
        /// </summary>
        public const string YE = "零钱";

        /// <summary>
        /// 礼品卡
        /// </summary>
        public const string GIFTCARD = "礼品卡";

        /// <summary>
        /// 银行卡
        /// </summary>
        public const string BANK = "银行卡";

        /// <summary>
        /// 会员积分
        /// </summary>
        public const string MEMBERINTEGRAL = "积分";
    }
}
