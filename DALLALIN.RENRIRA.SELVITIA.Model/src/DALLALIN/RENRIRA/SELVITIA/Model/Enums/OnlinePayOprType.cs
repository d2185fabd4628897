namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 扫码支付操作类型
    /// </summary>
    public enum OnlinePayOprType
    {
        /// <summary>
        /// 发起
        /// </summary>
        Launch = 0,

        /// <summary>
        /// 查询
        /// </summary>
        Query = 1,
        StartPay = Launch
    }
}
