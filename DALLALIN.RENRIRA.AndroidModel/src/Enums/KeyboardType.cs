namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 虚拟键盘类型
    /// </summary>
    public enum KeyboardType
    {
        /// <summary>
        /// 不显示
        /// </summary>
        None = 0,
        /// <summary>
        /// 数字键盘
        /// </summary>
        Number = 1,
        /// <summary>
        /// 字母键盘
        /// </summary>
        Letter = 2,
    }
}
