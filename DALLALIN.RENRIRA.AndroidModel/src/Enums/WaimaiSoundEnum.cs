namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 外卖提示音
    /// </summary>
    public enum WaimaiSoundEnum
    {
        /// <summary>
        /// 外卖提示音
        /// </summary>
        WAIMAI = 0,

        /// <summary>
        /// 收到新订单（播放外卖提示音）
        /// </summary>
        收到新订单单笔 = WAIMAI,
    }
}
