namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 改价方式显示文字
    /// </summary>
    public static class PromotionText
    {
        /// <summary>
        /// 改价
        /// </summary>
        public const string MODEL = "改价";

        /// <summary>
        /// 折让
        /// </summary>
        public const string TRANS = "折让";

        /// <summary>
        /// 赠送
        /// </summary>
        public const string GIFTS = "赠送";
    }
}
