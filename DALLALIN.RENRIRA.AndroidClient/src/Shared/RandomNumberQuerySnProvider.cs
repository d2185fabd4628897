namespace DALLALIN.RENRIRA.AndroidClient.Shared;

/// <summary>
/// 查询序号用的随机数
/// </summary>
public static class RandomNumberQuerySnProvider
{
    /// <summary>
    /// 0 到 maxValue（不含）之间的随机数
    /// </summary>
    /// <param name="maxValue"></param>
    /// <returns></returns>
    public static int Next(int maxValue)
    {
        return Random.Shared.Next(maxValue);
    }
}
