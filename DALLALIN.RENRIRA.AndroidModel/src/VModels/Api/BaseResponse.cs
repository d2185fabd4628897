namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 接口应答（先按此读取结果编码）
    /// </summary>
    public class BaseResponse
    {
        /// <summary>
        /// 结果编码，0为成功
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string Msg { get; set; }
    }
}
