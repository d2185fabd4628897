/*
 * Passes through the value returned by AndroidHelper.GetDeviceSn.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common.Utils
{
    public class PlatformsUtil
    {
        public static string GetDeviceSn()
        {
            return AndroidHelper.GetDeviceSn();
        }
    }
}
