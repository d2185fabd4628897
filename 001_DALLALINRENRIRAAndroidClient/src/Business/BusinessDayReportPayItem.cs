namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-支付方式
    /// </summary>
    public class BusinessDayReportPayItem
    {
    }
}
