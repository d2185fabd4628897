namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡退款结果
    /// </summary>
    public class MemberTradeRefundResponse
    {
    }
}
