namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 电子秤状态
    /// </summary>
    public enum WeightStatusEnum
    {
        /// <summary>
        /// 稳定
        /// </summary>
        稳定 = 0,

        /// <summary>
        /// 不稳定
        /// </summary>
        不稳定 = 1,

        /// <summary>
        /// 负数
        /// </summary>
        负数 = 2,

        /// <summary>
        /// 去皮
        /// </summary>
        去皮 = 3,

        /// <summary>
        /// 异常
        /// </summary>
        异常 = 4,

        /// <summary>
        /// 未连接电子秤
        /// </summary>
        无称 = 5,

        /// <summary>
        /// 不准确
        /// </summary>
        不准确 = 6,
    }
}
