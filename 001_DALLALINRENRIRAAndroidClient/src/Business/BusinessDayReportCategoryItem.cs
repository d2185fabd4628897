namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-类别销售
    /// </summary>
    public class BusinessDayReportCategoryItem
    {
    }
}
