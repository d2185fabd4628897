namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    /// <summary>
    /// No values are set, so order fixes the numbers; CommonConfirm is the default.
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// 通用询问框
        /// </summary>
        CommonConfirm,

        /// <summary>
        /// 告警
        /// </summary>
        Warn,

        /// <summary>
        /// 提单成功提示框
        /// </summary>
        TicketSuccess,

        /// <summary>
        /// 操作成功
        /// </summary>
        OperationSuccess
    }
}
