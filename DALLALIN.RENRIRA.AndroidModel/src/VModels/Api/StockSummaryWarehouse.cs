namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 仓库库存汇总
    /// </summary>
    public class StockSummaryWarehouse
    {
    }
}
