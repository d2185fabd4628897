namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 接口应答（带数据）
    /// </summary>
    public class ApiResponse<T>
    {
        /// <summary>
        /// 结果编码，0为成功
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
    }
}
