namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// OEM模板
    /// </summary>
    public class OemTemplateVModel
    {
    }
}
