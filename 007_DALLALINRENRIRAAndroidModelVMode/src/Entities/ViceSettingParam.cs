namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏设置
    /// </summary>
    public class ViceSettingParam
    {
    }
}
