namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡支付结果
    /// </summary>
    public class MemberTradePayResponse
    {
    }
}
