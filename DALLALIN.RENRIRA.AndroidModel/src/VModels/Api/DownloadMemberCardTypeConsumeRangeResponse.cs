namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载会员卡类型消费范围的应答
    /// </summary>
    public class DownloadMemberCardTypeConsumeRangeResponse : DownloadResponse<MemberCardTypeConsumeRange>
    {
    }
}
