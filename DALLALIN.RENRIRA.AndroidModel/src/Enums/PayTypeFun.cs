namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付渠道名称
    /// </summary>
    public static class PayTypeFun
    {
        /// <summary>
        /// 微信宝
        /// </summary>
        public const string 微信宝 = "微信宝";

        /// <summary>
        /// 阿里宝
        /// </summary>
        public const string 阿里宝 = "阿里宝";

        /// <summary>
        /// 六合一
        /// </summary>
        public const string 六合一 = "六合一";

        /// <summary>
        /// 壹收钱
        /// </summary>
        public const string 壹收钱 = "壹收钱";
    }
}
