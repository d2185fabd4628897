namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存记录
    /// </summary>
    public class DepositRecordInfo
    {
    }
}
