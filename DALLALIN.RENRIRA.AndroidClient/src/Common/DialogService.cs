namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// 弹窗显示与关闭的通知（收银页在弹窗显示时停止接收扫码，关闭后把焦点还给搜索框）
/// </summary>
public class DialogService
{
    /// <summary>
    /// 弹窗显示后
    /// </summary>
    public event Action OnShow;

    /// <summary>
    /// 弹窗关闭后
    /// </summary>
    public event Action OnClose;

    /// <summary>
    /// 通知弹窗已显示
    /// </summary>
    public void Shown()
    {
        OnShow?.Invoke();
    }

    /// <summary>
    /// 通知弹窗已关闭
    /// </summary>
    public void Closed()
    {
        OnClose?.Invoke();
    }
}
