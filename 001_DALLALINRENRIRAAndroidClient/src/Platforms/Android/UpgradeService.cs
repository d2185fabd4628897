using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

public static class UpgradeService
{
    /// <summary>
    /// Static, so one HttpClient instance serves every upgrade check.
    /// </summary>
    private static readonly HttpClient _client;
    
    const string appPackageName = "com.sampleco.lspos";
}
