namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印机端口（按名称保存）
    /// </summary>
    public enum PrintPortType
    {
        /// <summary>
        /// USB
        /// </summary>
        USB = 0,

        /// <summary>
        /// 蓝牙
        /// </summary>
        Bluetooth = 1,

        /// <summary>
        /// 网口
        /// </summary>
        Net = 2,

        /// <summary>
        /// 串口
        /// </summary>
        COM = 3,
    }
}
