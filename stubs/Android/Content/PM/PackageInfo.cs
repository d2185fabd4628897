// Stand-in for Mono.Android's Android.Content.PM.PackageInfo: an installed package's name and version.
namespace Android.Content.PM
{
    public class PackageInfo
    {
        public string PackageName { get; init; }

        public string VersionName { get; init; }
    }
}
