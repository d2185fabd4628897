namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 抹零规则（配置按名称或数值保存，无法识别时为精确到分，即不抹零）
    /// </summary>
    public enum MalingEnums
    {
        /// <summary>
        /// 精确到分
        /// </summary>
        精确到分 = 0,

        /// <summary>
        /// 精确到角（四舍五入）
        /// </summary>
        精确到角 = 1,

        /// <summary>
        /// 角以下直接去掉
        /// </summary>
        角以下直接去掉 = 2,

        /// <summary>
        /// 角以下直接进入与五角
        /// </summary>
        角以下直接进入与五角 = 3,

        /// <summary>
        /// 分以下直接去掉
        /// </summary>
        分以下直接去掉 = 4,

        /// <summary>
        /// 分以下直接进一
        /// </summary>
        分以下直接进一 = 5,

        /// <summary>
        /// 角5分3456抹掉
        /// </summary>
        角5分3456抹掉 = 6,

        /// <summary>
        /// 角5分89抹掉
        /// </summary>
        角5分89抹掉 = 7,

        /// <summary>
        /// 整数元五元进一
        /// </summary>
        整数元五元进一 = 8,

        /// <summary>
        /// 整数元十元进一
        /// </summary>
        整数元十元进一 = 9,

        /// <summary>
        /// 整数元百元进一
        /// </summary>
        整数元百元进一 = 10,
    }
}
