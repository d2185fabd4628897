namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 上传应答
    /// </summary>
    public class UploadResponse
    {
        /// <summary>
        /// 结果："0"成功，"1"、"2"失败
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 服务端单号
        /// </summary>
        public string ServerId { get; set; }
    }
}
