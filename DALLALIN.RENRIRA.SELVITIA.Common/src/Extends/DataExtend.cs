namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 数据扩展（页面以 using static 引入）
    /// </summary>
    public static class DataExtend
    {
    }

    /// <summary>
    /// FirstOrDefault扩展（页面以别名引入，查找用System.Linq）
    /// </summary>
    public static class FirstOrDefaultExtend
    {
    }
}
