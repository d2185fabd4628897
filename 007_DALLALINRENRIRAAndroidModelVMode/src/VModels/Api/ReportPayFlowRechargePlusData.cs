namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 付费会员充值流水
    /// </summary>
    public class ReportPayFlowRechargePlusData
    {
    }
}
