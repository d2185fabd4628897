namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 明细加入方式
    /// </summary>
    public enum OrderItemJoinType
    {
        /// <summary>
        /// 正常加入
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 促销拆分
        /// </summary>
        BySplitPolicy = 1,

        /// <summary>
        /// 副卡
        /// </summary>
        FuKa = 2,

        /// <summary>
        /// 挂单取回
        /// </summary>
        Suspend = 3,

        /// <summary>
        /// 微店套餐
        /// </summary>
        WechatSuit = 4,
    }
}
