namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 条码秤条码类型
    /// </summary>
    public enum BarCodeTypeEnum
    {
        /// <summary>
        /// PLU码
        /// </summary>
        BCT_PLU = 0,

        /// <summary>
        /// 条码
        /// </summary>
        BCT_Bar = 1,
    }
}
