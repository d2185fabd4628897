namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 收银机本地设置的云端备份
    /// </summary>
    public class BakPosLocalSettingResponse
    {
        /// <summary>
        /// 备份编号
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 备份名称（安卓收银的以“ANDROID|”开头）
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 设置内容（JSON经gzip压缩后的Base64，只在按编号查询时带回）
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 备份时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
