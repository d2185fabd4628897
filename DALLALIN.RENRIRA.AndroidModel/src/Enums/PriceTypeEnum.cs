namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品显示价格类型
    /// </summary>
    public enum PriceTypeEnum
    {
        /// <summary>
        /// 零售价
        /// </summary>
        SalePrice = 0,
    }
}
