namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 订单状态（pos_order.orderStatus：2退货/退款，4完成）
    /// </summary>
    public enum OrderStatus
    {
        /// <summary>
        /// 开单
        /// </summary>
        开单 = 0,

        /// <summary>
        /// 取消
        /// </summary>
        Cancel = 1,

        /// <summary>
        /// 退货
        /// </summary>
        Return = 2,

        /// <summary>
        /// 退款
        /// </summary>
        Refund = 2,

        /// <summary>
        /// 退货完成
        /// </summary>
        Finished2 = 2,

        /// <summary>
        /// 部分退款
        /// </summary>
        PartRefund = 3,

        /// <summary>
        /// 完成
        /// </summary>
        Finish = 4,

        /// <summary>
        /// 完成
        /// </summary>
        Finished = 4,
    }
}
