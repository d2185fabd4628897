namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 静态配置
    /// </summary>
    public static class StaticConfigModel
    {
        /// <summary>
        /// 支付方式编码（与BusinessConsts.PAYMODE_CODE_*一致）
        /// </summary>
        public static class PayMode_code
        {
            /// <summary>
            /// 现金
            /// </summary>
            public const string XJZF_Code = "01";

            /// <summary>
            /// 会员卡
            /// </summary>
            public const string HYK_Code = "02";

            /// <summary>
            /// 银行卡
            /// </summary>
            public const string BANK_Code = "03";

            /// <summary>
            /// 支付宝
            /// </summary>
            public const string ZFB_Code = "04";

            /// <summary>
            /// 微信
            /// </summary>
            public const string WX_Code = "05";

            /// <summary>
            /// 扫码支付（微信或支付宝）
            /// </summary>
            public const string WXorALi_Code = "0405";

            /// <summary>
            /// 会员积分
            /// </summary>
            public const string MEMBERINTEGRAL_Code = "08";

            /// <summary>
            /// 礼品卡
            /// </summary>
            public const string GIFTCARD_Code = "10";

            /// <summary>
            /// 会员零钱
            /// </summary>
            public const string YE_Code = "11";

            /// <summary>
            /// 数字人民币
            /// </summary>
            public const string ELECASH_Code = "12";
        }
    }
}
