namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 串口校验位
    /// </summary>
    public enum SerialPortCheckType
    {
        /// <summary>
        /// 无校验
        /// </summary>
        None = 0,

        /// <summary>
        /// 奇校验
        /// </summary>
        Odd = 1,

        /// <summary>
        /// 偶校验
        /// </summary>
        Even = 2,

        /// <summary>
        /// 校验位恒为1
        /// </summary>
        Mark = 3,

        /// <summary>
        /// 校验位恒为0
        /// </summary>
        Space = 4,
    }
}
