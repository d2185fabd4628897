namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// 按消息类型订阅的事件聚合器，消息经 MsgEvent 传递（消息类型为类名）
/// </summary>
public class EventAggregator
{
    /// <summary>
    /// 订阅类型为 T 的消息
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="handler"></param>
    public void Subscribe<T>(Func<T, Task> handler)
    {
        EventsManager.MsgEvent.Receive(typeof(T).FullName, (sender, args) => handler((T)args.Data), this);
    }

    /// <summary>
    /// 发布类型为 T 的消息（订阅了 T 的接收方都会收到）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="message"></param>
    public Task Publish<T>(T message)
    {
        return EventsManager.MsgEvent.Send(typeof(T).FullName, message, this);
    }
}
