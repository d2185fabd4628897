namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存取货记录
    /// </summary>
    public class DepositTakeInfo
    {
    }
}
