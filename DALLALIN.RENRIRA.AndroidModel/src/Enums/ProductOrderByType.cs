namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品排序方式
    /// </summary>
    public enum ProductOrderByType
    {
        /// <summary>
        /// 价格从高到低
        /// </summary>
        PriceHigh2Low = 0,

        /// <summary>
        /// 价格从低到高
        /// </summary>
        PriceLow2High = 1,

        /// <summary>
        /// 条码升序
        /// </summary>
        BarCodeAsc = 2,
    }
}
