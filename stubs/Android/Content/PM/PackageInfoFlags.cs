// Stand-in for Mono.Android's Android.Content.PM.PackageInfoFlags: what GetPackageInfo fills in.
namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1
    }
}
