namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 钱箱设置（Json保存在全局配置）
    /// </summary>
    public class CashBoxParam
    {
        /// <summary>
        /// 设备
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// 连接类型
        /// </summary>
        public int ConnectType { get; set; }
    }
}
