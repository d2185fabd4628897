/*
 * Holds the receivers for one message type. Adding and removing happen under a lock. Run copies
 * the list under the lock and drops one-time receivers, then awaits each handler in order outside
 * the lock. Handlers may add or remove listeners while running, and those changes take effect from
 * the next Run.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;

/// <summary>
/// 一种消息类型的接收者列表
/// </summary>
public class MsgEventProvider
{
    public delegate Task AsyncEventHandler<T>(object sender, T args);

    /// <summary>
    /// Guarded by _locker; duplicates are allowed, so a receiver added twice is called twice.
    /// </summary>
    private readonly List<MsgReceiver> _receivers = new List<MsgReceiver>();
    private readonly object _locker = new object();

    public MsgEventProvider(string msgType)
    {
        MsgType = msgType;
    }

    /// <summary>
    /// 消息类型
    /// </summary>
    public string MsgType { get; }

    public void AddListener(MsgReceiver receiver)
    {
        lock (_locker)
        {
            _receivers.Add(receiver);
        }
    }

    /// <summary>
    /// 移除回调相同的接收者；指定了接收对象时，接收对象也要相同
    /// </summary>
    public void RemoveListener(MsgReceiver receiver)
    {
        lock (_locker)
        {
            // With a null ReceiverObj in the argument, every entry with that callback is removed,
            // whatever its receiver object.
            _receivers.RemoveAll(o => o.appEventHandler == receiver.appEventHandler
                && (receiver.ReceiverObj == null || ReferenceEquals(o.ReceiverObj, receiver.ReceiverObj)));
        }
    }

    /// <summary>
    /// 依次通知接收者，只接收一次的接收者通知后移除
    /// </summary>
    public async Task Run(object sender, MsgEventArgs args)
    {
        MsgReceiver[] receivers;
        lock (_locker)
        {
            receivers = _receivers.ToArray();
            // One-time receivers are removed before they run, so a Run that overlaps this one does
            // not call them again.
            _receivers.RemoveAll(o => o.IsOnce);
        }
        foreach (var receiver in receivers)
        {
            // Handlers run one at a time; an exception stops the receivers after it.
            await receiver.appEventHandler(sender, args);
        }
    }
}

/// <summary>
/// 消息接收者
/// </summary>
public class MsgReceiver
{
    /// <summary>
    /// 只接收一次
    /// </summary>
    public bool IsOnce { get; set; }

    /// <summary>
    /// 接收对象
    /// </summary>
    public object ReceiverObj { get; set; }

    /// <summary>
    /// 回调
    /// </summary>
    public MsgEventProvider.AsyncEventHandler<MsgEventArgs> appEventHandler { get; set; }
}
