namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存记录明细
    /// </summary>
    public class DepositRecordDetail
    {
    }
}
