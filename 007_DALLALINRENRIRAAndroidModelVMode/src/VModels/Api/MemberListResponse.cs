namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员列表
    /// </summary>
    public class MemberListResponse
    {
    }
}
