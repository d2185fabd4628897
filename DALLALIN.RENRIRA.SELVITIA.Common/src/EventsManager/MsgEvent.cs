namespace DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;

/// <summary>
/// 消息事件Event
/// </summary>
public class MsgEvent
{
    /// <summary>
    /// 消息事件Event的发送消息
    /// </summary>
    /// <param name="args">参数</param>
    /// <param name="sender">
    /// <para>消息发送者</para>
    /// <para>可不填</para>
    /// </param>
    /// <returns>async task</returns>
    public static Task Send(MsgEventArgs args, object sender = null)
    {
        // Sender may be null. The Task from Run is returned, so the caller decides whether to
        // await it.
        return MsgEventFactory.EventsContainer.Run(sender, args);
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msgType">消息类型</param>
    /// <param name="data">消息数据</param>
    /// <param name="sender">发送者</param>
    /// <returns></returns>
    public static Task Send(string msgType, object data, object sender = null)
    {
        // Wraps msgType and data in a new MsgEventArgs, then sends it like the other overload.
        MsgEventArgs args = new MsgEventArgs(msgType);
        args.Data = data;
        return MsgEventFactory.EventsContainer.Run(sender, args);
    }

    /// <summary>
    /// 发送不带数据的消息
    /// </summary>
    /// <param name="msgType">消息类型</param>
    /// <returns></returns>
    public static Task Send(string msgType)
    {
        return Send(msgType, null);
    }

    /// <summary>
    /// 消息事件的消息接受
    /// </summary>
    /// <param name="msgType">
    /// <para>消息类型</para>
    /// <para>用于区分消息的消息种类</para>
    /// </param>
    /// <param name="func">需要执行的回调方法</param>
    /// <param name="receiver">
    /// <para>消息接受者</para>
    /// <para>可不填</para>
    /// </param>
    /// <param name="isOnce">
    /// <para>是否只接收一次消息?</para>
    /// <para>可不填,默认值为false(不是只执行一次)</para>
    /// </param>
    public static void Receive(string msgType, MsgEventProvider.AsyncEventHandler<MsgEventArgs> func,
        object receiver = null, bool isOnce = false)
    {
        // A receiver and isOnce are optional. All four arguments go straight to the shared
        // container.
        MsgEventFactory.EventsContainer.AddListener(msgType, func, receiver, isOnce);
    }

    /// <summary>
    /// 移除消息接收
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="func"></param>
    /// <param name="receiver"></param>
    public static void RemoveListener(string msgType, MsgEventProvider.AsyncEventHandler<MsgEventArgs> func, object receiver = null)
    {
        // The container does the matching; pass the same msgType, func and receiver used in
        // Receive.
        MsgEventFactory.EventsContainer.RemoveListener(msgType, func, receiver);
    }
}
