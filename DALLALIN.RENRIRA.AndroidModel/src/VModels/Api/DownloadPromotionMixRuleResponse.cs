namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 下载促销搭配规则的应答
    /// </summary>
    public class DownloadPromotionMixRuleResponse : DownloadResponse<PromotionMixRule>
    {
    }
}
