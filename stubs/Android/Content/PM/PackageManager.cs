// Stand-in for Mono.Android's Android.Content.PM.PackageManager: facts about the installed app.
using Microsoft.Maui.ApplicationModel;

namespace Android.Content.PM
{
    public class PackageManager
    {
        /// <summary>
        /// The app's own package: its name and version from AppInfo.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { PackageName = packageName, VersionName = AppInfo.VersionString };
        }
    }
}
