namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 订单明细行类型（pos_order_item.rowType，3为捆绑/套装的标题行）
    /// </summary>
    public enum OrderRowType
    {
        /// <summary>
        /// 普通销售行
        /// </summary>
        天然销售行 = 1,

        /// <summary>
        /// 普通销售行
        /// </summary>
        Goods = 1,

        /// <summary>
        /// 套装明细行
        /// </summary>
        Binding = 2,

        /// <summary>
        /// 捆绑标题行
        /// </summary>
        Package = 3,

        /// <summary>
        /// 捆绑标题行
        /// </summary>
        SetBundlingTitle = 3,

        /// <summary>
        /// 捆绑标题行
        /// </summary>
        Bundle = 3,

        /// <summary>
        /// 套装行
        /// </summary>
        Suit = 4,

        /// <summary>
        /// 服务行
        /// </summary>
        Service = 5,
    }
}
