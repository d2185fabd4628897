namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 交易结果事件句柄
/// </summary>
public delegate void TransparentEventHandler(object sender,TransparentEventArgs e);
