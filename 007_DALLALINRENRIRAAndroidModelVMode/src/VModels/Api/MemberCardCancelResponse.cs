namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 退卡结果
    /// </summary>
    public class MemberCardCancelResponse
    {
    }
}
