namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 读卡器品牌
    /// </summary>
    public enum CardReadBrandEnum
    {
        /// <summary>
        /// 明华GC100
        /// </summary>
        GC100 = 0,

        /// <summary>
        /// 明华MHT500
        /// </summary>
        MHT500 = 1,

        /// <summary>
        /// 德卡DK201
        /// </summary>
        DK201 = 2,

        /// <summary>
        /// 四川迈特瑞斯读卡器 YHJ-202010A-WGS-2017
        /// </summary>
        四川迈测瑞斯科技 = 3,

        /// <summary>
        /// 四川迈特瑞斯读卡器 YHJ-202010A-WGS-K1
        /// </summary>
        四川迈测瑞斯科技WSGK1 = 4,

        /// <summary>
        /// 深圳联房RDR525S
        /// </summary>
        深圳联房RDR525S = 5,
    }
}
