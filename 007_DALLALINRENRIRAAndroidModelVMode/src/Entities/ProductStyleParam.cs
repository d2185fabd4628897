namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品样式设置
    /// </summary>
    public class ProductStyleParam
    {
    }
}
