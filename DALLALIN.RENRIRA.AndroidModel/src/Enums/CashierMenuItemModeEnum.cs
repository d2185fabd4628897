namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收银模式
    /// </summary>
    public enum CashierMenuItemModeEnum
    {
        /// <summary>
        /// 正常
        /// </summary>
        Default = 0,

        /// <summary>
        /// 练习模式
        /// </summary>
        Practice = 1,

        /// <summary>
        /// 练习模式
        /// </summary>
        Practise = 1,
    }
}
