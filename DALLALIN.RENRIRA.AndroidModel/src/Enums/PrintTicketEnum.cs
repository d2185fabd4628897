namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印小票类型（PrinterTicket.PrintTicket按名称保存）
    /// </summary>
    public enum PrintTicketEnum
    {
        /// <summary>
        /// 销售小票
        /// </summary>
        SalesOrder = 0,

        /// <summary>
        /// 结账单
        /// </summary>
        Sell = 1,

        /// <summary>
        /// 交班单
        /// </summary>
        ShiftOver = 2,

        /// <summary>
        /// 外卖单
        /// </summary>
        TakeoutOrder = 3,

        /// <summary>
        /// 水单标签
        /// </summary>
        WaterLabel = 4,

        /// <summary>
        /// 零售水单标签
        /// </summary>
        RetailOrderWaterLabel = 5,

        /// <summary>
        /// 包装标签
        /// </summary>
        PackageLabel = 6,

        /// <summary>
        /// 价签
        /// </summary>
        PrintPriceTicket = 7,

        /// <summary>
        /// 商品条码
        /// </summary>
        商品条码 = 8,

        /// <summary>
        /// 标价牌
        /// </summary>
        标价牌 = 9,

        /// <summary>
        /// 装箱标签
        /// </summary>
        装箱标签 = 10,

        /// <summary>
        /// 会员卡充值
        /// </summary>
        会员卡充值 = 11,

        /// <summary>
        /// 会员卡充值冲正
        /// </summary>
        会员卡错冲小票 = 12,

        /// <summary>
        /// 会员卡退卡
        /// </summary>
        会员卡退卡 = 13,

        /// <summary>
        /// 会员卡换卡
        /// </summary>
        会员卡换卡 = 14,

        /// <summary>
        /// 会员计次充值
        /// </summary>
        会员计次充值 = 15,

        /// <summary>
        /// 会员计次消费、退次
        /// </summary>
        会员计次消费 = 16,

        /// <summary>
        /// 会员积分兑换储值
        /// </summary>
        会员兑换储值 = 17,

        /// <summary>
        /// 会员积分兑换礼品
        /// </summary>
        会员兑换礼品 = 18,

        /// <summary>
        /// 会员积分调整
        /// </summary>
        会员积分调整 = 19,

        /// <summary>
        /// 购买付费会员
        /// </summary>
        购买PLUS会员 = 20,

        /// <summary>
        /// 寄存单（寄存、取货）
        /// </summary>
        寄存单 = 21,
    }
}
