namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 换卡结果
    /// </summary>
    public class MemberCardExchangeResponse
    {
    }
}
