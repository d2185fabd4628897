namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡充值结果
    /// </summary>
    public class MemberCardRechargeResponse
    {
    }
}
