namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 计次充值方案
    /// </summary>
    public class TimesCountScheme
    {
    }
}
