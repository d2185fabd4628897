namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 单据来源（交班统计的业务类型；EcOrder与OrderSource.Wecaht同值）
    /// </summary>
    public enum OrderSourceEnum
    {
        /// <summary>
        /// 收银订单
        /// </summary>
        PosOrder = 0,

        /// <summary>
        /// 电商订单
        /// </summary>
        EcOrder = 1,

        /// <summary>
        /// 零钱单
        /// </summary>
        SmallChangeOrder = 2,

        /// <summary>
        /// 礼品卡售卡单
        /// </summary>
        GiftCardSaleOrder = 3,

        /// <summary>
        /// 会员卡充值单
        /// </summary>
        CardRechargeOrder = 4,

        /// <summary>
        /// 付费会员充值单
        /// </summary>
        PlusMemberRechargeOrder = 5,

        /// <summary>
        /// 计次充值单
        /// </summary>
        TimesRechargeOrder = 6,

        /// <summary>
        /// 会员卡退卡
        /// </summary>
        CardAccountDestory = 7,
    }
}
