namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 全局静态配置
    /// </summary>
    public static class GlobalStaticConfig
    {
        /// <summary>
        /// 当前选择的会员卡设置
        /// </summary>
        public static MemberCardSettings SelectedMemberCardSettings { get; set; } = new MemberCardSettings();
    }
}
