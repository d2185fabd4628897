namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 服务端数据版本
    /// </summary>
    public class CheckDataVersionResponse
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public string dataType { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public string dataVersion { get; set; }

        /// <summary>
        /// local数据版本
        /// </summary>
        public string localDataVersion { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string tenantId { get; set; }
    }
}
