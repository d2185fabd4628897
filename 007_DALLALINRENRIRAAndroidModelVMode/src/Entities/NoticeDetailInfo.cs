namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 通知详情
    /// </summary>
    public class NoticeDetailInfo
    {
    }
}
