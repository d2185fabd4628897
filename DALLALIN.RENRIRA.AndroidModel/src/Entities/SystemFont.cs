namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品显示字体
    /// </summary>
    public class SystemFont
    {
    }
}
