namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 线上支付业务类型
    /// </summary>
    public enum OnLinePayBusTypeEnum
    {
        /// <summary>
        /// 销售
        /// </summary>
        销售 = 0,

        /// <summary>
        /// 销售取消
        /// </summary>
        销售取消 = 1,

        /// <summary>
        /// 销售退款
        /// </summary>
        销售退款 = 2,

        /// <summary>
        /// 销售退货
        /// </summary>
        销售退货 = 3,

        /// <summary>
        /// 原路退款/查询
        /// </summary>
        Org = 4,
    }
}
