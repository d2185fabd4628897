/*
 * Defines the string key used to name the page refresh event.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common.Configs
{
    public class ConstsEvents
    {
        public const string REFRESH_PAGE = "RefreshPage";  
    }
}
