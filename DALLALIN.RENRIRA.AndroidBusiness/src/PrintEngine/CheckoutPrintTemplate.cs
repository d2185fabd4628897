namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    /// <summary>
    /// 销售小票（结账单）模板
    /// </summary>
    public class CheckoutPrintTemplate : BasePrintTemplate
    {
    }
}
