namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 云端备份的本地设置
    /// </summary>
    public class BakPosLocalSettingResponse
    {
    }
}
