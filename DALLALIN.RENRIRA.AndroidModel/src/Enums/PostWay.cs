namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 配送方式
    /// </summary>
    public enum PostWay
    {
        /// <summary>
        /// 商家自配送
        /// </summary>
        Ownself = 0,

        /// <summary>
        /// 平台配送
        /// </summary>
        Ours = 1,

        /// <summary>
        /// 到店自提
        /// </summary>
        SelfPickedUp = 2,

        /// <summary>
        /// 配送
        /// </summary>
        Send = 3,

        /// <summary>
        /// 堂食
        /// </summary>
        堂食 = 4,
    }
}
