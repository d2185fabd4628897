namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 零钱退款结果
    /// </summary>
    public class MemberSmallChangeRefundResponse
    {
    }
}
