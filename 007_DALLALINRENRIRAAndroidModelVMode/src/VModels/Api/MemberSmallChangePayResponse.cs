namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员零钱支付结果
    /// </summary>
    public class MemberSmallChangePayResponse
    {
    }
}
