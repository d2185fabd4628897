namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
    /// <summary>
    /// 消息通知类型
    /// </summary>
    public enum MsgNotifyType
    {
        /// <summary>
        /// 错误
        /// </summary>
        Error,

        /// <summary>
        /// 信息
        /// </summary>
        Info,

        /// <summary>
        /// 成功
        /// </summary>
        Success,
    }
}
