namespace DALLALIN.RENRIRA.AndroidBusiness;

public enum TransparentAction
{
    /// <summary>
    /// 无
    /// </summary>
    None = 0,

    /// <summary>
    /// 取消
    /// </summary>
    Cancel = 1,

    /// <summary>
    /// 确认
    /// </summary>
    Accept = 2,

    /// <summary>
    /// 替换
    /// </summary>
    Replace = 3,

    /// <summary>
    /// 顾客显示
    /// </summary>
    Notify = 4
}
