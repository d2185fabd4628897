namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 条码秤品牌（按名称保存）
    /// </summary>
    public enum BarCodeScaleBrandEnum
    {
        /// <summary>
        /// 大华TM系列
        /// </summary>
        DaHua_TM = 0,
    }
}
