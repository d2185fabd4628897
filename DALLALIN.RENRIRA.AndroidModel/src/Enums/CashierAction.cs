namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收银动作
    /// </summary>
    public enum CashierAction
    {
        /// <summary>
        /// 销售
        /// </summary>
        Purchase = 0,

        /// <summary>
        /// 销售
        /// </summary>
        销售 = 0,

        /// <summary>
        /// 退货
        /// </summary>
        Refund = 1,

        /// <summary>
        /// 零售退货
        /// </summary>
        RetailSalesReturn = 1,
    }
}
