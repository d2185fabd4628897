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
    }
}
