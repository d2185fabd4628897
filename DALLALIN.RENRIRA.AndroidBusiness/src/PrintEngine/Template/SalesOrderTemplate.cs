namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;

/// <summary>
/// 销售小票模板设置（配置“Print_{小票}_{租户}_{纸宽}”或“{小票}_通用模版_{纸宽}”）：打印选项及小票模板
/// </summary>
public class SalesOrderTemplate
{
    /// <summary>
    /// 每行字符数，大于0时代替纸宽对应的字符数
    /// </summary>
    public int PrintCharLength { get; set; }

    /// <summary>
    /// 打印收银员编号
    /// </summary>
    public bool CashierNo { get; set; }

    /// <summary>
    /// 打印收银员名称
    /// </summary>
    public bool Cashier { get; set; }

    /// <summary>
    /// 小票抬头门店名称
    /// </summary>
    public string HeadStoreName { get; set; }

    /// <summary>
    /// 票据底部消息
    /// </summary>
    public string TickFootMsg { get; set; }

    /// <summary>
    /// 小票模板
    /// </summary>
    public CheckoutPrintTemplate Template { get; set; } = new CheckoutPrintTemplate();
}
