namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 数据版本检查结果
    /// </summary>
    public class DateVersionCheckResponse
    {
        /// <summary>
        /// 数据
        /// </summary>
        public List<string> Data { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public string DataVersion { get; set; }
    }
}
