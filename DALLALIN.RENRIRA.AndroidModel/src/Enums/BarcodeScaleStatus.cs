namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 条码秤状态
    /// </summary>
    public enum BarcodeScaleStatus
    {
        /// <summary>
        /// 停用
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// 启用
        /// </summary>
        Enabled = 1,
    }
}
