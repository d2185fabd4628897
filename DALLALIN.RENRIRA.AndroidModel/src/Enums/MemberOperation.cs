namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员办理类型
    /// </summary>
    public enum MemberOperation
    {
        /// <summary>
        /// 新增会员并发卡
        /// </summary>
        AddCardAndMember = 0,

        /// <summary>
        /// 已有会员发卡
        /// </summary>
        AddCard = 1,

        /// <summary>
        /// 副卡
        /// </summary>
        AccessoryCard = 2,

        /// <summary>
        /// 修改会员资料
        /// </summary>
        EditMember = 3,
    }
}
