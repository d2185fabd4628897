namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-优惠
    /// </summary>
    public class BusinessDayReportDiscountItem
    {
    }
}
