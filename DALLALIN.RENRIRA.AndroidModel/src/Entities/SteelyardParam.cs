namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 电子秤设置（Json保存在全局配置）
    /// </summary>
    public class SteelyardParam
    {
        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 比例
        /// </summary>
        public int Rate { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public SteelyardBrandEnum Name { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int Baud { get; set; }
    }
}
