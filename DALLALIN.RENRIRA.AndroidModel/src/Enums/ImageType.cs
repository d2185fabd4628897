namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品图片显示方式
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// 不显示
        /// </summary>
        None = 0,
    }
}
