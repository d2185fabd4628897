using DALLALIN.RENRIRA.AndroidClient.Controls;

namespace DALLALIN.RENRIRA.AndroidClient.Business
{
    /// <summary>
    /// 营业日报-类别销售
    /// </summary>
    public class BusinessDayReportCategoryItem : ReportSaleSummaryCategoryData
    {
        // 类别、数量与应收金额，与类别销售汇总同列
    }
}
