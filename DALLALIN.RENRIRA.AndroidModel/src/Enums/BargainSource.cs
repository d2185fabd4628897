namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 改价来源
    /// </summary>
    public enum BargainSource
    {
        /// <summary>
        /// 收银台改价/折扣
        /// </summary>
        ControlDiscount = 0,
    }
}
