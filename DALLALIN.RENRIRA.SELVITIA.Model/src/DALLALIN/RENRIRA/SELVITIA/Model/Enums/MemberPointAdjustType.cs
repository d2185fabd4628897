namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 积分调整类型（与BusinessDefData.PointAdjustType的值一致）
    /// </summary>
    public enum MemberPointAdjustType
    {
        /// <summary>
        /// 扣减
        /// </summary>
        Reduce = 0,
        /// <summary>
        /// 增加
        /// </summary>
        Add = 1,
        /// <summary>
        /// 清零
        /// </summary>
        Set = 2
    }
}
