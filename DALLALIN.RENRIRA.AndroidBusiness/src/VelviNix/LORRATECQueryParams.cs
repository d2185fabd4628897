using DALLALIN.RENRIRA.AndroidModel;

namespace VelviNix;

/// <summary>
/// 聚好付支付查询参数（平台实体）
/// </summary>
public class LORRATECQueryParams
{
    /// <summary>
    /// 订单TradeNo
    /// </summary>
    public string TradeNo { get; set; }

    /// <summary>
    /// 支付编号（支付检查时用于查询）
    /// </summary>
    public string PayNo { get; set; }

    /// <summary>
    /// 支付方式编码
    /// </summary>
    public string PayTypeNo { get; set; }

    /// <summary>
    /// 支付金额 单位：元
    /// </summary>
    public decimal PayAmount { get; set; }

    /// <summary>
    /// 业务类型（取支付参数）
    /// </summary>
    public OnLinePayBusTypeEnum BusType { get; set; }

    /// <summary>
    /// 异常支付标记，为true时查询异常不再记录门店操作日志
    /// </summary>
    public bool ErrorPayFlag { get; set; }
}
