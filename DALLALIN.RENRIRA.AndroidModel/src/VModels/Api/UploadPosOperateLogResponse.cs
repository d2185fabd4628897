namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 操作日志上传结果
    /// </summary>
    public class UploadPosOperateLogResponse
    {
        /// <summary>
        /// 编号映射
        /// </summary>
        public string IdMap { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
    }
}
