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
    }
}
