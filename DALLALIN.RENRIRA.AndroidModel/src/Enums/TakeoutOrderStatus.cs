namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 外卖订单状态（0为无法识别的状态；值与外卖订单列表按状态查询的值相同）
    /// </summary>
    public enum TakeoutOrderStatus
    {
        /// <summary>
        /// 待处理
        /// </summary>
        NeedHandle = 2,

        /// <summary>
        /// 已接单
        /// </summary>
        Received = 3,

        /// <summary>
        /// 已完成
        /// </summary>
        Finished = 5,

        /// <summary>
        /// 已拒单
        /// </summary>
        Rejected = 6,

        /// <summary>
        /// 已取消
        /// </summary>
        Canceled = -1,
    }
}
