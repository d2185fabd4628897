namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 副屏设置（Json保存在全局配置vicescreenParameter）
    /// </summary>
    public class ViceSettingParam
    {
        /// <summary>
        /// 广告轮播间隔（毫秒）
        /// </summary>
        public int LunboInterval { get; set; } = 1000;

        /// <summary>
        /// 显示广告字幕
        /// </summary>
        public bool ShowCaption { get; set; } = true;
    }
}
