namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分支付结果
    /// </summary>
    public class MemberPointPayResponse
    {
    }
}
