namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 订单来源（pos_order.orderSource）
    /// </summary>
    public enum OrderSource
    {
        /// <summary>
        /// 收银机
        /// </summary>
        Pos = 0,

        /// <summary>
        /// 微店（电商）订单
        /// </summary>
        Wecaht = 1,

        /// <summary>
        /// 团购订单
        /// </summary>
        GroupBy = 2,
    }
}
