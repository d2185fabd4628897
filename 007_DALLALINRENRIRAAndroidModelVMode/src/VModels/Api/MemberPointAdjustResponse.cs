namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 积分调整结果
    /// </summary>
    public class MemberPointAdjustResponse
    {
    }
}
