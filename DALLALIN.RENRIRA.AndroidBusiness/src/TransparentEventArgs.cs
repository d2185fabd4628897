namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 交易结果事件参数(弹窗确认后回传给调用方的结果)
/// </summary>
public class TransparentEventArgs : EventArgs
{
    public TransparentEventArgs(object sender, object data, TransparentAction action = TransparentAction.Accept)
    {
        Sender = sender;
        Data = data;
        Action = action;
    }

    /// <summary>
    /// 发起方
    /// </summary>
    public object Sender { get; }

    /// <summary>
    /// 回传数据
    /// </summary>
    public object Data { get; }

    /// <summary>
    /// 动作
    /// </summary>
    public TransparentAction Action { get; }
}
