namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 模块区域（按名称保存）
    /// </summary>
    public enum ModuleArea
    {
        /// <summary>
        /// 安卓收银
        /// </summary>
        Android = 0,
    }
}
