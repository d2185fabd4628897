namespace DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;

/// <summary>
/// 消息事件Event的参数类型
/// </summary>
public class MsgEventArgs : EventArgs
{
    /// <summary>
    /// Both properties stay settable, so a listener can change what later code sees on the same
    /// instance.
    /// </summary>
    public MsgEventArgs(string eventType)
    {
        EventType = eventType;
    }

    /// <summary>
    /// 事件类型
    /// </summary>
    public string EventType { get; set; }

    /// <summary>
    /// 消息数据
    /// </summary>
    public object Data { get; set; }
}
