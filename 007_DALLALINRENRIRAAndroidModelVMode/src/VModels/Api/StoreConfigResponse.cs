namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 门店配置
    /// </summary>
    public class StoreConfigResponse
    {
        /// <summary>
        /// 启用颜色大小
        /// </summary>
        public string EnabledColorSize { get; set; }
    }
}
