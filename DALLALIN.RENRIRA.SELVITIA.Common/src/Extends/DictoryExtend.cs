namespace DALLALIN.RENRIRA.SELVITIA.Common.Extends;

public static class DictoryExtend
{
    /// <summary>
    /// 添加不为空的成员
    /// </summary>
    /// <param name="self"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void AddWhenNotEmpty(this IDictionary<string, string> self, string key, string value)
    {
        // Null or empty values are skipped. For a Dictionary, a duplicate key still throws from
        // Add.
        if (!value.IsNullOrEmpty())
        {
            self.Add(key, value);
        }
    }
}
