namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 日志行为
    /// </summary>
    public enum LogAction
    {
        /// <summary>
        /// 新增
        /// </summary>
        Insert = 0,

        /// <summary>
        /// 添加
        /// </summary>
        Add = 1,

        /// <summary>
        /// 查看/检查
        /// </summary>
        Check = 2,

        /// <summary>
        /// 按键事件
        /// </summary>
        KeypadEvent = 3,
    }
}
