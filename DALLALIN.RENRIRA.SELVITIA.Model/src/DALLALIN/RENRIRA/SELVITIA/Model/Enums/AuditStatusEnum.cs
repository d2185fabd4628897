namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 审核状态（与BusinessDefData.AuditStatus的值一致）
    /// </summary>
    public enum AuditStatusEnum
    {
        /// <summary>
        /// 未审核
        /// </summary>
        NotAudit = 0,
        /// <summary>
        /// 已审核
        /// </summary>
        Audit = 1
    }

    /// <summary>
    /// 单据审核状态，与单据的int状态直接比较
    /// </summary>
    public static class TicketAuditStatus
    {
        /// <summary>
        /// 新建（未审核）
        /// </summary>
        public const int Create = 0;
        /// <summary>
        /// 已审核
        /// </summary>
        public const int Checked = 1;
    }
}
