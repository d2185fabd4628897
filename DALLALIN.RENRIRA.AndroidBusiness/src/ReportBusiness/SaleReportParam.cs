using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;

/// <summary>
/// 销售报表的查询条件；为空（null 或空字符串）的条件不参与筛选
/// </summary>
public class SaleReportParam
{
    /// <summary>
    /// 开始日期（含当天）
    /// </summary>
    public DateTime BeginTime { get; set; } = DateTime.Now.Date;

    /// <summary>
    /// 结束日期（含当天）
    /// </summary>
    public DateTime EndTime { get; set; } = DateTime.Now.Date;

    /// <summary>
    /// 收银员编码
    /// </summary>
    public string WorkerNo { get; set; }

    /// <summary>
    /// 营业员编码（明细的营业员）
    /// </summary>
    public string SalesCode { get; set; }

    /// <summary>
    /// 支付方式编码：订单有此支付方式的支付
    /// </summary>
    public string PayModeNo { get; set; }

    /// <summary>
    /// 订单来源
    /// </summary>
    public OrderSource? OrderSource { get; set; }

    /// <summary>
    /// 作废的订单（否则为正常的销售与退货单）
    /// </summary>
    public bool Invalid { get; set; }

    /// <summary>
    /// 订单状态：销售（完成）或退货
    /// </summary>
    public OrderStatus? OrderStatus { get; set; }

    /// <summary>
    /// 交易号
    /// </summary>
    public string TradeNo { get; set; }

    /// <summary>
    /// 会员：姓名、编号、手机号或卡面号
    /// </summary>
    public string Member { get; set; }

    /// <summary>
    /// 关键字：交易号、小票号或会员
    /// </summary>
    public string Keyword { get; set; }

    /// <summary>
    /// 商品类别（含下级类别）
    /// </summary>
    public string CategoryId { get; set; }

    /// <summary>
    /// 品牌
    /// </summary>
    public string BrandId { get; set; }

    /// <summary>
    /// 供应商
    /// </summary>
    public string SupplierId { get; set; }

    /// <summary>
    /// 条码
    /// </summary>
    public string BarCode { get; set; }

    /// <summary>
    /// 自编码
    /// </summary>
    public string SubNo { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string ProductName { get; set; }

    /// <summary>
    /// 明细参与的优惠类型（NONE 为不限）
    /// </summary>
    public PromotionType PromotionType { get; set; }

    /// <summary>
    /// 销售方式：1 商品销售，2 商品赠送，3 商品退货
    /// </summary>
    public string SaleType { get; set; }
}
