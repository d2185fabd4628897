namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡管理结果
    /// </summary>
    public class MemberCardManagerResponse
    {
    }
}
