namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 计次充值结果
    /// </summary>
    public class MemberRechargeTimesResponse
    {
    }
}
