namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 打印图片类型（PrintImg.Type）
    /// </summary>
    public enum ImgType
    {
        /// <summary>
        /// 小票头部图片
        /// </summary>
        Head = 1,

        /// <summary>
        /// 小票底部图片
        /// </summary>
        Foot = 2,
    }
}
