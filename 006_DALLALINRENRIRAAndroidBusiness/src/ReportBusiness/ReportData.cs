namespace DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness
{
    /// <summary>
    /// 销售汇总（供应商）行
    /// </summary>
    public class ReportSaleSummarySupplierData
    {
    }

    /// <summary>
    /// 销售汇总（品牌）行
    /// </summary>
    public class ReportSaleSummaryBrandData
    {
    }

    /// <summary>
    /// 销售汇总（分类）行
    /// </summary>
    public class ReportSaleSummaryCategoryData
    {
    }

    /// <summary>
    /// 销售汇总（门店）行
    /// </summary>
    public class ReportSaleSummaryStoreData
    {
    }

    /// <summary>
    /// 商品销售汇总
    /// </summary>
    public class SaleProductSaleSummaryData
    {
    }

    /// <summary>
    /// 交易流水行
    /// </summary>
    public class ReportPayFlowTradeData
    {
    }

    /// <summary>
    /// 交易流水汇总
    /// </summary>
    public class ReportPayFlowTradeSummaryData
    {
    }

    /// <summary>
    /// 充值流水行
    /// </summary>
    public class ReportPayFlowRechargeData
    {
    }

    /// <summary>
    /// 充值流水汇总
    /// </summary>
    public class ReportPayFlowRechargeSummaryData
    {
    }
}
