namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 零钱充值结果
    /// </summary>
    public class MemberSmallRechargeResponse
    {
    }
}
