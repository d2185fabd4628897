namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 钱箱连接方式
    /// </summary>
    public enum CashBoxConnectTypeEnum
    {
        /// <summary>
        /// 通过收银打印机
        /// </summary>
        Printer = 0,

        /// <summary>
        /// 通过键盘（串口）
        /// </summary>
        Keyboard = 1,
    }
}
